/*
 * Links a castle marker on the world map to the castle details flow. Tapping the marker dispatches
 * a load signal with the marker's castle and world location. Each details-shown signal then
 * updates the marker: markers whose castle StaticId matches the shown id become selected, and all
 * others are deselected.
 */
using strange.extensions.mediation.impl;
using mastermind.hol.worldmap_castle.commands;

namespace mastermind.hol.worldmap_castle.views
{
    public class WorldMapCastleNodeMediator : Mediator
    {
        [Inject]
        public WorldMapCastleNodeView View { get; set; }

        [Inject]
        public WorldMapLoadCastleDetailsViewSignal WorldMapLoadCastleDetailsViewSignal { get; set; }

        [Inject]
        public WorldMapCastleDetailsViewShownSignal WorldMapCastleDetailsViewShownSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			EventDelegate.Add(View.Button.onClick, OnNodeTapped);
			WorldMapCastleDetailsViewShownSignal.AddListener(OnWorldMapShowCastleView);
		}

		public override void OnRemove()
		{
			EventDelegate.Remove(View.Button.onClick, OnNodeTapped);
			WorldMapCastleDetailsViewShownSignal.RemoveListener(OnWorldMapShowCastleView);

			base.OnRemove();
		}

		private void OnNodeTapped()
		{
			// load the castle details view
			WorldMapLoadCastleDetailsViewSignal.Dispatch(View.Castle, View.WorldLocation);
		}

		/// <summary>
		/// This runs for every shown castle id, so it clears selection as well as setting it. For
		/// example, showing id 7 selects the marker with StaticId 7 and deselects one with StaticId
		/// 4.
		/// </summary>
		private void OnWorldMapShowCastleView(int castleId)
		{
			View.Selected = View.Castle.StaticId == castleId;
		}
    }
}
