/*
 * Sets up the camera for the harvester world map from static game properties: pan bounds from the
 * bottom-left and top-right corners, an initial pan to the centre of that rectangle, zoom bounds,
 * a starting zoom value, and a zoom from the start value to the end value. It then decides whether
 * to show an intro popup. The started signal is dispatched at once when no intro is loaded, or is
 * held back until the intro is dismissed.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using strange.extensions.command.impl;

namespace mastermind.hol.worldmap_harvester.commands
{
    public class WorldMapHarvesterStartupCommand : Command
    {
        /// <summary>
        /// Key handed to the popup manager together with the session count and per-session limits.
        /// </summary>
        private const string IntroCode = "WORLD_MAP_HARVESTER_INTRO";

        [Inject]
        public StartSignalParams StartSignalParams { get; set; }

        [Inject]
        public WorldMapHarvesterStartedSignal WorldMapHarvesterStartedSignal { get; set; }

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
        public IPopupManager PopupManager { get; set; }

        public override void Execute()
        {
            SetCameraPanBoundsSignal.Dispatch(new core.util.MMVector2(StaticGameProp.HarvesterWorldBottomLeftX, StaticGameProp.HarvesterWorldBottomLeftZ), new core.util.MMVector2(StaticGameProp.HarvesterWorldTopRightX, StaticGameProp.HarvesterWorldTopRightZ));
            // Pans to the midpoint on each axis with height 0; for example, corners at x 0 and 100
            // give x 50.
            CameraPanToSignal.Dispatch(new core.util.MMVector3((StaticGameProp.HarvesterWorldBottomLeftX + StaticGameProp.HarvesterWorldTopRightX) / 2, 0, (StaticGameProp.HarvesterWorldBottomLeftZ + StaticGameProp.HarvesterWorldTopRightZ) / 2));
            SetCameraZoomBoundsSignal.Dispatch(StaticGameProp.HarvesterWorldMinZoom, StaticGameProp.HarvesterWorldMaxZoom);
            // The zoom value is set to the start value before the zoom is animated from start to
            // end.
            SetCameraZoomValueSignal.Dispatch(StaticGameProp.HarvesterWorldCameraZoomDefaultStart);
            CameraZoomToSignal.Dispatch(StaticGameProp.HarvesterWorldCameraZoomDefaultStart, StaticGameProp.HarvesterWorldCameraZoomDefaultEnd);

            // The cast requires the injected start params to be LoadWorldMapSignalParams, or it
            // throws. The && short-circuits, so LoadIntroPopup runs only when TryShowIntroPopup is
            // true, and a true result registers the dismiss callback.
            if (((LoadWorldMapSignalParams) StartSignalParams).TryShowIntroPopup && PopupManager.LoadIntroPopup(IntroCode, StaticGameProp.WorldMapHarvesterIntroNumSessions, StaticGameProp.WorldMapHarvesterIntroPerSession))
            {
                PopupManager.AddDismissCallback(OnIntroDismissed);
            }
            else
            {
                WorldMapHarvesterStartedSignal.Dispatch();
            }
        }

        private void OnIntroDismissed()
        {
            // Unregistering first keeps later popup dismissals from dispatching the started signal
            // again.
            PopupManager.RemoveDismissCallback(OnIntroDismissed);
            WorldMapHarvesterStartedSignal.Dispatch();
        }

    }
}
