/*
 * Holds the scene references for the harvester world map screen, set in the Unity inspector.
 * WorldMapHarvesterMediator uses them to wire the buttons, the nodes, the camera and the reports
 * notification.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.notifications;
using mastermind.hol.worldmap_harvester.views;

namespace mastermind.hol.worldmap_harvester
{
    public class WorldMapHarvesterView : View
    {
        #region Public Variables

        [SerializeField] public WorldMapCameraView CameraView;
        [SerializeField] public WorldMapHarvesterNodeContainerView NodeView;
        [SerializeField] public UIButton ReportsButton;
        [SerializeField] public InAppNotificationView NewHarvesterReportNotification;
        [SerializeField] public UIButton RefreshButton;
        [SerializeField] public GameObject VignetteTexture;

        #endregion
    }
}
