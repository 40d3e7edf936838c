/*
 * Loads the world map at the act-selection level for one dungeon type. All camera and top-bar
 * settings come from the injected WorldMapCameraParams. The camera is bounded to the given X/Z
 * rectangle, zoomed within a fraction of the zoom range and centred on the middle of that
 * rectangle. It then unloads content scenes, shows the map nodes, hides the gradient and sets both
 * nav bars. A back entry re-dispatches the same type and params. Finally, only the active acts of
 * that dungeon type are passed to the show-acts signal.
 */
using System.Linq;
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.main;
using mastermind.hol.worldmap;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.worldmap.commands
{
	/// <summary>
	/// Describes the world map camera setup for the acts view. The bounds are world X/Z
	/// coordinates, and the act zoom fields are fractions applied to the min–max zoom range.
	/// </summary>
	public struct WorldMapCameraParams
	{
		public float WorldBottomLeftX { get; set; }
		public float WorldBottomLeftZ { get; set; }
		public float WorldTopRightX { get; set; }
		public float WorldTopRightZ { get; set; }
		public float WorldMapCameraZoomMin { get; set; }
		public float WorldMapCameraZoomMax { get; set; }
		public float WorldMapCameraZoomMinActs { get; set; }
		public float WorldMapCameraZoomMaxActs { get; set; }
		public NavTopBarState NavTopBarState { get; set; }

		public MMVector3 PanToPosition
		{
			// Gives the centre of the bounds at height zero. Example: bottom-left (0, 0) and
			// top-right (100, 40) give (50, 0, 20).
			get { return new MMVector3((WorldBottomLeftX + WorldTopRightX) / 2, 0, (WorldBottomLeftZ + WorldTopRightZ) / 2); }
		}
		/// <summary>
		/// Passed as the end zoom value of CameraZoomTo, with -1 as the start.
		/// </summary>
		public float ZoomToPosition { get; set; }
	}

	public class WorldMapLoadActsCommand : Command
	{
		[Inject] public DungeonType DungeonType { get; set; }
		[Inject] public WorldMapCameraParams WorldMapCameraParams { get; set; }
		[Inject] public WorldMapShowActsSignal WorldMapShowActsSignal { get; set; }

		[Inject] public SetCameraPanBoundsSignal SetCameraPanBoundsSignal { get; set; }
		[Inject] public SetCameraZoomBoundsSignal SetCameraZoomBoundsSignal { get; set; }
		[Inject] public CameraZoomToSignal CameraZoomToSignal { get; set; }
		[Inject] public CameraPanToSignal CameraPanToSignal { get; set; }

		[Inject] public IStaticDataModel StaticDataModel { get; set; }
		[Inject] public BackButtonNavSignal BackButtonNavSignal { get; set; }
		[Inject] public WorldMapLoadActsSignal WorldMapLoadActsSignal { get; set; }

		[Inject(SceneManagers.CONTENT_SCENE_MANAGER)] public ISceneManager ContentSceneManager { get; set; }
		[Inject] public IBgGradientManager BgGradientManager { get; set; }
		[Inject] public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

		[Inject] public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }
		[Inject] public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

		public override void Execute()
		{
			// set camera pan bounds
			SetCameraPanBoundsSignal.Dispatch(new MMVector2(WorldMapCameraParams.WorldBottomLeftX, WorldMapCameraParams.WorldBottomLeftZ), new MMVector2(WorldMapCameraParams.WorldTopRightX, WorldMapCameraParams.WorldTopRightZ));

			// set camera zoom bounds
			var mapZoomDiff = WorldMapCameraParams.WorldMapCameraZoomMax - WorldMapCameraParams.WorldMapCameraZoomMin;
			// Example: min 5, max 25, MinActs 0.1 and MaxActs 0.9 give zoom bounds of 5 + 20 × 0.1
			// = 7 and 5 + 20 × 0.9 = 23.
			SetCameraZoomBoundsSignal.Dispatch(WorldMapCameraParams.WorldMapCameraZoomMin + mapZoomDiff * WorldMapCameraParams.WorldMapCameraZoomMinActs, WorldMapCameraParams.WorldMapCameraZoomMin + mapZoomDiff * WorldMapCameraParams.WorldMapCameraZoomMaxActs);
			CameraZoomToSignal.Dispatch(-1, WorldMapCameraParams.ZoomToPosition);

			// center the camera in the middle of the world bounds
			CameraPanToSignal.Dispatch(WorldMapCameraParams.PanToPosition);

			// unload all scenes in Content to save memory
			ContentSceneManager.UnloadAllScenes(false);

			// Setup necessary view elements
			WorldMapToggleNodesSignal.Dispatch(true);
			BgGradientManager.SetVisible(false);
			// The top-bar state comes from the params, unlike the bottom bar, which is always set
			// to WorldMap.
			NavTopBarStateSignal.Dispatch(WorldMapCameraParams.NavTopBarState);
			NavBottomBarStateSignal.Dispatch(NavBottomBarState.WorldMap);

			// Going back re-runs this command with the same dungeon type and camera params, so the
			// same camera setup is restored.
			BackButtonNavSignal.Dispatch(new BackButtonNav
			{
				Name = "WorldMapLoadActsSignal",
				Action = () => WorldMapLoadActsSignal.Dispatch(DungeonType, WorldMapCameraParams)
			});

			// Keeps the active acts first and then those matching DungeonType. Where preserves the
			// order GetWhere returned.
			var acts = StaticDataModel.GetWhere<IStaticAct>(x => x.IsActive, null);
			acts = acts.Where(x => x.DungeonType == DungeonType).ToList();
			WorldMapShowActsSignal.Dispatch(acts);
		}
	}
}
