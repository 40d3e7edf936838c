/*
 * Sets up the camera for the personal-boss world map, then starts the first node refresh and info
 * request. Pan bounds, zoom limits and zoom values all come from the HarvesterWorld static
 * properties. The camera pans to the midpoint of the bounds, so x bounds 0 and 100 give x 50. The
 * refresh-nodes signal makes the mediator fill its nodes from the manager's current model, and the
 * info signal runs the throttled server request.
 */
namespace mastermind.hol.worldmap_castle.commands
{
    using strange.extensions.command.impl;
    using Assets.scripts.mastermind.hol.worldmap.common;
    using mastermind.hol.common;
    using mastermind.hol.gamedata.models.property;
    using mastermind.hol.worldmap_personalboss;
    using Assets.scripts.mastermind.hol.common;

    public class WorldMapPersonalbossStartupCommand : Command
    {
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
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public GetPersonalBossInfoSignal GetPersonalBossInfoSignal { get; set; }

        [Inject]
        public WorldmapPersonalbossRefreshNodesSignal WorldmapPersonalbossRefreshNodesSignal { get; set; }

        public override void Execute()
        {
            // Set bounds / limitations
            SetCameraPanBoundsSignal.Dispatch(
                new mastermind.core.util.MMVector2(
                    StaticGameProp.HarvesterWorldBottomLeftX,
                    StaticGameProp.HarvesterWorldBottomLeftZ),
                new mastermind.core.util.MMVector2(
                    StaticGameProp.HarvesterWorldTopRightX,
                    StaticGameProp.HarvesterWorldTopRightZ));

            // Set pan to position and zoom
            this.CameraPanToSignal.Dispatch(new mastermind.core.util.MMVector3(
                                                 (StaticGameProp.HarvesterWorldBottomLeftX + StaticGameProp.HarvesterWorldTopRightX) * 0.5f,
                                                 0.0f,
                                                 (StaticGameProp.HarvesterWorldBottomLeftZ + StaticGameProp.HarvesterWorldTopRightZ) * 0.5f));

            SetCameraZoomBoundsSignal.Dispatch(
                StaticGameProp.HarvesterWorldMinZoom,
                StaticGameProp.HarvesterWorldMaxZoom);

            // Zoom is placed at the default start value, then zoom-to is dispatched with the start
            // and end defaults.
            SetCameraZoomValueSignal.Dispatch(StaticGameProp.HarvesterWorldCameraZoomDefaultStart);
            this.CameraZoomToSignal.Dispatch(StaticGameProp.HarvesterWorldCameraZoomDefaultStart, StaticGameProp.HarvesterWorldCameraZoomDefaultEnd);
            // Nodes are drawn from the model PersonalbossManager already holds, before fresh info
            // is requested.
            this.WorldmapPersonalbossRefreshNodesSignal.Dispatch();

            // Skipped if a request was sent within the last five seconds.
            this.GetPersonalBossInfoSignal.Dispatch();
        }
    }
}
