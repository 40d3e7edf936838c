/*
 * Turns a tap on an act node into either a request to load that act, when it is unlocked, or an
 * error popup keyed ACT_LOCKED. The click handler is added on register and removed on remove, so
 * it lasts as long as the mediator's registration.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models.dungeon;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.worldmap;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap.ui
{
	public class WorldMapActNodeMediator : Mediator
	{
		public WorldMapActNodeMediator()
		{
		}

		[Inject] public WorldMapActNodeView View{ get; set;}
		[Inject] public WorldMapLoadActSignal WorldMapLoadActSignal { get; set; }
		[Inject] public IPopupManager PopupManager { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			EventDelegate.Add(View.Button.onClick, new EventDelegate.Callback(OnNodeTapped));
		}

		public override void OnRemove()
		{
			EventDelegate.Remove(View.Button.onClick, new EventDelegate.Callback(OnNodeTapped));
			base.OnRemove();
		}

		private void OnNodeTapped()
		{
			if (View.Act.IsUnlocked)
			{
				WorldMapLoadActSignal.Dispatch(new WorldMapLoadActParams { StaticAct = View.Act });
			}
			else
			{
				PopupManager.LoadPopup<ErrorPopupView>(Popups.Error).Populate(null, null, "ACT_LOCKED");
			}
		}
	}
}
