/*
 * A view that holds the vignette texture object assigned in the inspector.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap
{
	public class WorldMapNormalView : View {
        [SerializeField]
        public GameObject VignetteTexture;

	}
}
