/*
 * Sets up the camera and content of the limited world map when it starts. It limits panning to the
 * map rectangle from StaticGameProp and centres the camera on it. It then sets the zoom limits and
 * starting zoom and animates from the default start zoom to the default end zoom. It may show an
 * intro popup, then asks for the nodes to be refreshed. A non-zero snap position and a deep-link
 * dungeon are applied last, so they take over from the default centring.
 */
using UnityEngine;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.models.dungeon;
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;

namespace Assets.scripts.mastermind.hol.worldmap_limited.commands
{
    class WorldMapLimitedStartupCommand : strange.extensions.command.impl.Command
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
        public WorldMapLimitedRefreshNodesSignal WorldMapLimitedRefreshNodesSignal { get; set; }

        [Inject]
        public WorldMapLimitedDeepLinkSignal WorldMapLimitedDeepLinkSignal { get; set; }

        [Inject]
        public WorldMapSetCameraPositionSignal WorldMapSetCameraPositionSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        /// <summary>
        /// Key passed to the intro popup loader together with the session limits from
        /// StaticGameProp.
        /// </summary>
        const string IntroCode = "WORLD_MAP_LIMITED_INTRO";

        public override void Execute()
        {
            // Set map boundaries
            SetCameraPanBoundsSignal.Dispatch(new MMVector2(StaticGameProp.LimitedWorldBottomLeftX, StaticGameProp.LimitedWorldBottomLeftZ),
                                              new MMVector2(StaticGameProp.LimitedWorldTopRightX, StaticGameProp.LimitedWorldTopRightZ));

            // Setup default spacing
            CameraPanToSignal.Dispatch(new MMVector3((StaticGameProp.LimitedWorldBottomLeftX + StaticGameProp.LimitedWorldTopRightX)/2, 0, (StaticGameProp.LimitedWorldBottomLeftZ + StaticGameProp.LimitedWorldTopRightZ)/2));
            // Zoom bounds are set before the zoom value and zoom animation, so both happen inside
            // the new limits.
            SetCameraZoomBoundsSignal.Dispatch(StaticGameProp.LimitedWorldMinZoom, StaticGameProp.LimitedWorldMaxZoom);
            SetCameraZoomValueSignal.Dispatch(StaticGameProp.LimitedWorldCameraZoomDefaultStart);
            // The camera animates from the start value, which the previous line has just set, to
            // the end value.
            CameraZoomToSignal.Dispatch(StaticGameProp.LimitedWorldCameraZoomDefaultStart, StaticGameProp.LimitedWorldCameraZoomDefaultEnd);

            // The cast throws if the start params are not LoadWorldMapSignalParams. The intro is
            // only offered when the caller set TryShowIntroPopup.
            if (((LoadWorldMapSignalParams) StartSignalParams).TryShowIntroPopup)
            {
                PopupManager.LoadIntroPopup(IntroCode, StaticGameProp.WorldMapLimitedIntroNumSessions, StaticGameProp.WorldMapLimitedIntroPerSession);
            }

            // Nodes are refreshed before the deep link below, whose handler searches the
            // container's existing nodes for a matching group.
            WorldMapLimitedRefreshNodesSignal.Dispatch();

            Vector3 panPosition = ((LoadWorldMapSignalParams) StartSignalParams).CameraSnapToPosition;
            // Vector3.zero means no snap target, so a requested position at exactly the origin is
            // ignored and the camera stays on the map centre.
            if(((LoadWorldMapSignalParams) StartSignalParams).CameraSnapToPosition != Vector3.zero)
            {
                CameraPanToSignal.Dispatch(panPosition.ToMMVector3());
            }

            IStaticDungeon staticDungeon = ((LoadWorldMapSignalParams) StartSignalParams).StaticDungeon;
            // A null dungeon means no deep link was requested. Otherwise the container mediator
            // pans to and opens that dungeon's node.
            if(staticDungeon != null)
            {
                WorldMapLimitedDeepLinkSignal.Dispatch(staticDungeon);
            }
        }
    }
}
