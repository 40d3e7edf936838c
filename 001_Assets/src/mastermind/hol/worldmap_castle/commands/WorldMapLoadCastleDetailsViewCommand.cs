using System.Collections;
using mastermind.gamedata.models.common;
using Assets.scripts.mastermind.hol.common;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.castles;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.dungeon;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.worldmap_castle.views;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using UnityEngine;
using strange.extensions.command.api;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.worldmap_castle.commands
{
	/// <summary>
	/// The signal's two values are injected by type into the command's Castle and WorldLocation
	/// properties.
	/// </summary>
	public class WorldMapLoadCastleDetailsViewSignal : strange.extensions.signal.impl.Signal<KohCastle, IStaticWorldLocation> { }

	/// <summary>
	/// Waits until the world map camera stops zooming, then opens the castle details overlay and
	/// dispatches the shown signal with the castle's static id. The work runs as a coroutine on
	/// ThreadHelper, so Execute returns before the overlay exists.
	/// </summary>
	public class WorldMapLoadCastleDetailsViewCommand : Command
	{
		[Inject]
		public KohCastle Castle { get; set; }
		[Inject]
		public IStaticWorldLocation WorldLocation { get; set; }
		[Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
		public IPopupManager PopupManager { get; set; }
		[Inject(WorldMapContext.WorldMapElement.WorldMapCameraView)]
		public WorldMapCameraView WorldMapCameraView { get; set; }
		[Inject]
		public WorldMapCastleDetailsViewShownSignal WorldMapCastleDetailsViewShownSignal { get; set; }

		[Inject]
		public IRemoteCastleModel RemoteCastleModel { get; set; }
        
		public override void Execute()
		{
			ThreadHelper.Instance.StartCoroutine(WaitForZoomAndLaunch());
		}

		private IEnumerator WaitForZoomAndLaunch()
		{
			// The check repeats at the end of each frame. If the camera never stops zooming, the
			// overlay never opens.
			while(WorldMapCameraView.IsZooming())
			{
				yield return new WaitForEndOfFrame();
			}

			var view = PopupManager.LoadOverlay<WorldMapCastleDetailsView>();
			// The castle count comes from the static castle's cluster id; the Koh data and affix
			// come from the remote castle model.
			view.Populate(Castle, WorldLocation, RemoteCastleModel.GetCastleCountInCluster(Castle.StaticKohCastle.ClusterId), RemoteCastleModel.GetKoh(), RemoteCastleModel.GetKohAffix(Castle));

			WorldMapCastleDetailsViewShownSignal.Dispatch(Castle.StaticId);
		}
	}
}
