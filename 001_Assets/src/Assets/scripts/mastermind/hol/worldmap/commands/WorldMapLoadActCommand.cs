/*
 * Loads the world map for a single act. It works out which act and which starting dungeon to use,
 * then sets the camera pan bounds, zoom bounds, zoom target and pan target. It also unloads the
 * content scenes, shows the map nodes, hides the background gradient and sets both nav bars. It
 * registers a back-button entry and then dispatches the show-act signal. The act comes from the
 * params or, failing that, from the dungeon. The camera target is the requested dungeon or, when
 * none is given, the first dungeon of the group after the last completed one. The dungeon overlay
 * opens last, and only for a dungeon that was explicitly requested.
 */
using System;
using System.Linq;
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.tutorial;
using Assets.scripts.mastermind.hol.widgets;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.property;
using mastermind.core.util;
using mastermind.hol.main;
using mastermind.hol.worldmap;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.worldmap.commands
{
	public class WorldMapLoadActCommand : Command
    {
        [Inject] public WorldMapShowActSignal WorldMapShowActSignal { get; set; }
        [Inject] public SetCameraPanBoundsSignal SetCameraPanBoundsSignal { get; set; }
        [Inject] public CameraPanToSignal CameraPanToSignal { get; set; }
        [Inject] public CameraZoomToSignal CameraZoomToSignal { get; set; }
        [Inject] public SetCameraZoomBoundsSignal SetCameraZoomBoundsSignal { get; set; }
        [Inject] public BackButtonNavSignal BackButtonNavSignal { get; set; }
        [Inject] public WorldMapLoadActSignal WorldMapLoadActSignal { get; set; }
        [Inject] public WorldMapLoadActParams WorldMapLoadActParams { get; set; }
        [Inject(SceneManagers.CONTENT_SCENE_MANAGER)] public ISceneManager ContentSceneManager { get; set; }
        [Inject] public IBgGradientManager BgGradientManager { get; set; }
        [Inject] public ITutorialController TutorialController { get; set; }
        [Inject] public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }
        [Inject] public WorldMapLoadDungeonViewSignal WorldMapLoadDungeonViewSignal { get; set; }
        [Inject] public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }
        [Inject] public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

        public override void Execute()
        {
            IStaticAct staticAct = WorldMapLoadActParams.StaticAct;
            IStaticDungeon _staticDungeon = WorldMapLoadActParams.StaticDungeon;

            // An explicit act always wins, and the act is derived from the dungeon only when no
            // act was given. Everything below dereferences staticAct, so callers must supply at
            // least one of the two.
            if (staticAct == null && _staticDungeon != null)
            {
                staticAct = StaticAct.ActForDungeon(_staticDungeon);
            }

            // set pan bounds
            SetCameraPanBoundsSignal.Dispatch(new MMVector2(staticAct.PanBottomLeft.x, staticAct.PanBottomLeft.z), new MMVector2(staticAct.PanTopRight.x, staticAct.PanTopRight.z));

            // if there is no staticDungeon grab the group after the last completed one
            IStaticDungeon staticDungeon = _staticDungeon;

            // When no dungeon is requested, only the first dungeon of each group is checked for
            // completion. Example: with 4 groups where groups 0 and 1 lead with a completed
            // dungeon, the last index is 1 and the start is group 2. If none is completed,
            // FindLastIndex gives -1 and the start is group 0. If group 3 is completed,
            // Math.Min(4, 3) keeps the start on the last group. The act must have at least one
            // group, or the index becomes -1.
            if (staticDungeon == null)
            {
                var lastTierWithProgress = staticAct.DungeonGroups.FindLastIndex(x => x[0].IsCompleted());
                var startDungeonGroupIndex = Math.Min(lastTierWithProgress + 1, staticAct.DungeonGroups.Count - 1);
                staticDungeon = staticAct.DungeonGroups[startDungeonGroupIndex][0];
            }

            // unload all scenes in Content to save memory
            ContentSceneManager.UnloadAllScenes(false);

            // Setup necessary view elements
            WorldMapToggleNodesSignal.Dispatch(true);
            BgGradientManager.SetVisible(false);

            // Both zoom bounds are fractions of the overall world map zoom range. Example: with
            // min 10, max 50, MinAct 0.25 and MaxAct 0.75, the bounds are 10 + 40 × 0.25 = 20 and
            // 10 + 40 × 0.75 = 40.
            var camZoomDiff = StaticGameProp.WorldMapCameraZoomMax - StaticGameProp.WorldMapCameraZoomMin;
            SetCameraZoomBoundsSignal.Dispatch(StaticGameProp.WorldMapCameraZoomMin + camZoomDiff * StaticGameProp.WorldMapCameraZoomMinAct, StaticGameProp.WorldMapCameraZoomMin + camZoomDiff * StaticGameProp.WorldMapCameraZoomMaxAct);
            // The mediator passes both values straight to the camera view's CameraZoomTo. It also
            // blocks touch input until the view reports the zoom finished.
            CameraZoomToSignal.Dispatch(-1, StaticGameProp.WorldMapCameraZoomActDefaultEnd);

            // center the camera based on the map location for the starting node
            MMVector3 dungeonLocation = (staticDungeon.WorldLocations != null && staticDungeon.WorldLocations.Count > 0) ? staticDungeon.WorldLocations[0].Position : staticAct.LabelPosition;
            // The target is the dungeon's first world location, or the act's label position when
            // the dungeon has none. It is shifted along z by the autopan offset before panning.
            MMVector3 panPosition = dungeonLocation + new MMVector3(0, 0, StaticGameProp.WorldMapAutopanVerticalOffset);
            CameraPanToSignal.Dispatch(panPosition);

            // Setup the nav buttons
            NavTopBarStateSignal.Dispatch(NavTopBarState.WorldMap);
            NavBottomBarStateSignal.Dispatch(NavBottomBarState.WorldMap);

            Logger.Log("panning to dungeon named: {0}, {1}, {2}", staticDungeon.DisplayName, staticDungeon.MapDisplayName, panPosition);

            // The lambda re-dispatches the load signal with the same params object. Going back
            // therefore repeats this whole setup, including reopening the overlay if a dungeon was
            // requested.
            BackButtonNavSignal.Dispatch(new BackButtonNav
            {
                Name = "WorldMapLoadActSignal",
                Action = () => WorldMapLoadActSignal.Dispatch(WorldMapLoadActParams)
            });
            WorldMapShowActSignal.Dispatch(staticAct);

            // Launch the dungeon view at the end
            if (WorldMapLoadActParams.StaticDungeon != null && WorldMapLoadActParams.StaticDungeon.IsUnlocked() && WorldMapLoadActParams.StaticDungeon.WorldLocations.Count > 0)
            {
                // During an active tutorial, the overlay only opens if the game property allows
                // it. The check above uses the raw params dungeon, not the derived starting one,
                // so a defaulted start never opens the overlay.
                if (!TutorialController.HasActiveTutorial || StaticGameProp.AutoDungeonOverlayDuringTutorial)
                {
					// The group is every static dungeon sharing the selected dungeon's GroupId, in
					// the order GetWhere returns them. The dungeon view command looks up the
					// selected dungeon by its index in this list.
					var dungeonGroup = StaticDataModel.Instance.GetWhere((IStaticDungeon x) => x.GroupId == WorldMapLoadActParams.StaticDungeon.GroupId, null);
					WorldMapLoadDungeonViewSignal.Dispatch(dungeonGroup, WorldMapLoadActParams.StaticDungeon, WorldMapLoadActParams.StaticDungeon.WorldLocations[0]);
				}
            }
        }
    }
}
