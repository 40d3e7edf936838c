/*
 * Personal-boss world-map view that adds a camera, a node container and a vignette object to the
 * shared boss view.
 */
namespace Assets.scripts.mastermind.hol.worldmap_personalboss
{
    using Assets.scripts.mastermind.hol.worldmap.common;
    using Assets.scripts.mastermind.hol.worldmap_raidboss.common;
    using Assets.scripts.mastermind.hol.worldmap_personalboss.views;
    using Assets.scripts.mastermind.hol.worldmap_personalboss.models;
    using UnityEngine;
    public class WorldmapPersonalbossView : WorldmapBossViewBase
    {
		[SerializeField]
		public WorldMapCameraView CameraView = null;

		[SerializeField]
		public WorldmapPersonalbossNodeContainerView NodeView = null;

		[SerializeField]
		public GameObject VignetteTexture = null;

        public void Populate(IPersonalbossListDisplayModel model)
        {
            // The base view is filled first, then the node container gets the same model, so
            // NodeView must be assigned.
            base.Populate(model);
			NodeView.Populate(model);
        }
    }
}
