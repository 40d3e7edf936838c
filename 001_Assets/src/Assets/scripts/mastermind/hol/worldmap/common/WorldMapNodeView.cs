/*
 * Base view for UI-layer markers that follow a point on the world map. Once Initalize supplies the
 * map and UI cameras, each Update projects MapPosition to viewport space through the map camera
 * and back out through the UI camera, zeroing z. It can also scale the marker inversely with the
 * map camera's orthographic size. Start tags the object and all its children, inactive ones
 * included. Setting Selected to true plays a short scale pop on the marker sprite, and subclasses
 * react through RefreshState.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using mastermind.core.util;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.util;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public abstract class WorldMapNodeView : View 
	{
		public const string Tag = "WorldMapNode";
		[SerializeField]
		public UILabel Label;
		[SerializeField]
		public UISprite MarkerSprite;
		[SerializeField]
		public UIButton Button;

        protected abstract MMVector3? MapPosition { get; }

		private Camera _mapCamera;
		private Camera _uiCamera;
		private bool _shouldScaleWithMap;
		private bool _initialized;
        private bool _isSelected;

		public void Initalize(Camera mapCamera, Camera uiCamera, bool shouldScaleWithMap = true)
        {
			_mapCamera = mapCamera;
			_uiCamera = uiCamera;
			_shouldScaleWithMap = shouldScaleWithMap;
			_initialized = true;
		}
		
		protected override void Start()
		{
			base.Start();

			foreach (Transform child in transform.GetComponentsInChildren<Transform>(true))
			{
				child.tag = Tag;
			}
			
			transform.tag = Tag;
		}
		
		protected override void Update()
		{			
			base.Update();

			// Until Initalize runs, and while MapPosition is null, the marker keeps its last
			// position and scale.
			if (!_initialized || !MapPosition.HasValue)
			{
				return;
			}

			if (_shouldScaleWithMap)
			{
				// Example: if the marker reference size is 200 and the map camera size is 400, the
				// scale is 0.5, so markers shrink as the map zooms out.
				float scale = OrthographicSizeForMarker /_mapCamera.orthographicSize;
				transform.localScale = new Vector3(scale, scale, scale);
			}
		    var position = MMVector3.ToVector3(MapPosition.Value);
			Vector3 normalPosition = _mapCamera.WorldToViewportPoint(position);
			normalPosition = _uiCamera.ViewportToWorldPoint(normalPosition);
			normalPosition.z = 0f;
			transform.position = normalPosition;
		}
        protected virtual float OrthographicSizeForMarker { get { return StaticGameProp.WorldMapNormalOrthographicSizeForMarker; } }

        public bool Selected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;

                // Deselecting plays no tween; RefreshState runs in both cases.
                if (value)
                {
                    Vector3 tweenFromScale = new Vector3(1.1f, 1.1f, 1.1f);
                    Vector3 tweenToScale = new Vector3(1, 1, 1);
                    const float tweenDuration = 0.3f;
                    const float tweenDelay = 0f;
                    TweenUtil.Tween<TweenScale, Vector3>(MarkerSprite.gameObject, tweenFromScale, tweenToScale, tweenDuration, tweenDelay, UITweener.Method.EaseOut, null);
                }

                RefreshState();
            }
        }

        protected virtual void RefreshState() { }
    }
}
