/*
 * Prepares the raid boss world map when it starts. It limits camera panning to the rectangle given
 * by the raid boss world corner properties, pans to that rectangle's centre, sets the zoom bounds
 * and a starting zoom, then zooms from the start value to the end value. Next it either shows the
 * intro popup and waits for it to be dismissed, or goes on at once. In both cases OnIntroDismissed
 * then refreshes the boss nodes and requests raid boss info.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.core.util;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.commands
{
    public class WorldmapRaidbossStartupCommand : Command
    {
        private const string IntroCode = "WORLD_MAP_RAIDBOSS_INTRO";

        [Inject]
        public StartSignalParams StartSignalParams { get; set; }

        [Inject]
        public SetCameraZoomBoundsSignal SetCameraZoomBoundsSignal { get; set; }

        [Inject]
        public SetCameraPanBoundsSignal SetCameraPanBoundsSignal { get; set; }

        [Inject]
        public CameraPanToSignal CameraPanToSignal { get; set; }

        [Inject]
        public CameraZoomToSignal CameraZoomToSignal { get; set; }

        [Inject]
        public SetCameraZoomValueSignal SetCameraZoomValueSignal { get; set; }

        [Inject]
        public WorldMapRaidbossRefreshNodesSignal WorldMapRaidbossRefreshNodesSignal { get; set; }

        [Inject]
        public GetRaidBossInfoSignal GetRaidBossInfoSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void Execute()
        {
            SetCameraPanBoundsSignal.Dispatch(new MMVector2(
                StaticGameProp.RaidbossWorldBottomLeftX,
                StaticGameProp.RaidbossWorldBottomLeftZ),
                new MMVector2(
                StaticGameProp.RaidbossWorldTopRightX,
                StaticGameProp.RaidbossWorldTopRightZ));

            // The pan target is the midpoint on each axis, with Y fixed at 0. For example, corners
            // at X 0 and X 400 give a target X of 200.
            CameraPanToSignal.Dispatch(new MMVector3(
                (StaticGameProp.RaidbossWorldBottomLeftX + StaticGameProp.RaidbossWorldTopRightX) / 2,
                0,
                (StaticGameProp.RaidbossWorldBottomLeftZ + StaticGameProp.RaidbossWorldTopRightZ) / 2));

            SetCameraZoomBoundsSignal.Dispatch(StaticGameProp.RaidbossWorldMinZoom, StaticGameProp.RaidbossWorldMaxZoom);
            SetCameraZoomValueSignal.Dispatch(StaticGameProp.RaidbossWorldCameraZoomDefaultStart);

            CameraZoomToSignal.Dispatch(StaticGameProp.RaidbossWorldCameraZoomDefaultStart,
                StaticGameProp.RaidbossWorldCameraZoomDefaultEnd);

            // The start params are cast through object to LoadWorldMapSignalParams to read
            // TryShowIntroPopup. LoadIntroPopup is called only when that flag is set, and its
            // result decides whether to wait for the popup to be dismissed.
            if (((LoadWorldMapSignalParams)(object)StartSignalParams).TryShowIntroPopup &&
                PopupManager.LoadIntroPopup(IntroCode, StaticGameProp.WorldMapRaidBossIntroNumSessions,
                    StaticGameProp.WorldMapRaidBossIntroPerSession))
            {
                PopupManager.AddDismissCallback(OnIntroDismissed);
            }
            else
            {
                OnIntroDismissed();
            }
        }

        private void OnIntroDismissed()
        {
            // The callback removes itself first, so a later popup dismissal does not refresh the
            // nodes again. On the direct call path the removal happens without any earlier add.
            PopupManager.RemoveDismissCallback(OnIntroDismissed);
            WorldMapRaidbossRefreshNodesSignal.Dispatch();
            GetRaidBossInfoSignal.Dispatch();
        }
    }
}
