/*
 * Holds the scene references for the limited world map (camera, node container, upcoming button
 * and vignette texture), which are assigned as serialized fields on the scene object.
 */
using UnityEngine;
using Assets.scripts.mastermind.hol.worldmap_limited.views;
using Assets.scripts.mastermind.hol.worldmap.common;


namespace Assets.scripts.mastermind.hol.worldmap_limited
{
    public class WorldMapLimitedView : strange.extensions.mediation.impl.View
    {
        [SerializeField]
        public WorldMapCameraView CameraView;

        [SerializeField]
        public WorldMapLimitedNodeContainerView NodeView;

        [SerializeField]
        public UIButton UpcomingButton;

        [SerializeField]
        public GameObject VignetteTexture;
    }
}
