using mastermind.hol.worldmap;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.gamedata.models.property;
using System.Linq;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using mastermind.hol.main;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.castles;
using Assets.scripts.mastermind.hol.nav.bottombar;
using mastermind.core.util;

namespace mastermind.hol.worldmap_castle.commands
{
	public class WorldMapCastleLoadActCommand : Command
	{
		[Inject]
		public WorldMapLoadActParams WorldMapLoadActParams { get; set; }
		[Inject("ContentSceneManager")]
		public ISceneManager ContentSceneManager { get; set; }
		[Inject]
		public IBgGradientManager BgGradientManager { get; set; }
		[Inject]
		public SetCameraPanBoundsSignal SetCameraPanBoundsSignal { get; set; }
		[Inject]
		public SetCameraZoomBoundsSignal SetCameraZoomBoundsSignal { get; set; }
		[Inject]
		public CameraPanToSignal CameraPanToSignal { get; set; }
		[Inject]
		public CameraZoomToSignal CameraZoomToSignal { get; set; }
		[Inject]
		public BackButtonNavSignal BackButtonNavSignal { get; set; }
		[Inject]
		public WorldMapLoadActSignal WorldMapLoadActSignal { get; set; }
		[Inject]
		public WorldMapShowActSignal WorldMapShowActSignal { get; set; }
		[Inject]
		public WorldMapLoadCastleDetailsViewSignal WorldMapLoadCastleDetailsViewSignal { get; set; }
		[Inject]
		public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }
		[Inject]
		public IRemoteCastleModel RemoteCastleModel { get; set; }
		/// <summary>
		/// Prepares the castle world map for one act, using the injected load params. It sets the
		/// camera pan and zoom bounds, clears content scenes, shows the map nodes and hides the
		/// background gradient. It then zooms and pans the camera, switches the top and bottom
		/// bars, and registers a back-button action. Finally it shows the act and, if a castle was
		/// given, opens that castle's details view at its first world location.
		/// </summary>
		[Inject]
		public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }
		[Inject]
		public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

		public override void Execute()
		{
			var staticAct = WorldMapLoadActParams.StaticAct;
			var staticCastle = WorldMapLoadActParams.StaticKohCastle;

			// The act corners are 3D positions, and their x and z are used as the 2D map plane for
			// the pan bounds.
			SetCameraPanBoundsSignal.Dispatch(
                new MMVector2(staticAct.PanBottomLeft.x, staticAct.PanBottomLeft.z), 
                new MMVector2(staticAct.PanTopRight.x, staticAct.PanTopRight.z));

			ContentSceneManager.UnloadAllScenes(false);

			WorldMapToggleNodesSignal.Dispatch(true);
			BgGradientManager.SetVisible(false);

			// The act zoom bounds are fractions of the full castle zoom range. For example, with
			// min 10, max 30 and act fractions 0.25 and 0.75, the range is 20 and the bounds are
			// 15 and 25.
			var actZoomRange = StaticGameProp.CastleWorldMaxZoom - StaticGameProp.CastleWorldMinZoom;

			SetCameraZoomBoundsSignal.Dispatch(
                StaticGameProp.CastleWorldMinZoom + actZoomRange * StaticGameProp.CastleWorldMinZoomAct,
                StaticGameProp.CastleWorldMinZoom + actZoomRange * StaticGameProp.CastleWorldMaxZoomAct);

			CameraZoomToSignal.Dispatch(-1, StaticGameProp.WorldMapCameraZoomActDefaultEnd);

			// A given castle wins over the act label. First() throws if the castle has no world
			// locations.
			var position = staticCastle != null ? staticCastle.WorldLocations.First().Position : staticAct.LabelPosition;
			
			CameraPanToSignal.Dispatch(position);

			NavTopBarStateSignal.Dispatch(NavTopBarState.Koh);
			NavBottomBarStateSignal.Dispatch(NavBottomBarState.WorldMap);

            // Going back dispatches the load-act signal again with this same params object, so the
            // back action reloads this act the same way, including any castle.
            BackButtonNavSignal.Dispatch(new BackButtonNav
            {
                Name = "WorldMapLoadActSignal",
                Action = () =>
                {
                    WorldMapLoadActSignal.Dispatch(WorldMapLoadActParams);
                }
            });

			WorldMapShowActSignal.Dispatch(staticAct);
			if(staticCastle != null)
			{
				// The remote castle is looked up by the static castle's id. The details view gets
				// the same first world location that the camera was panned to.
				var castle = RemoteCastleModel.GetCastle(staticCastle.Id);
				WorldMapLoadCastleDetailsViewSignal.Dispatch(castle, staticCastle.WorldLocations.First());
			}
		}
	}
}
