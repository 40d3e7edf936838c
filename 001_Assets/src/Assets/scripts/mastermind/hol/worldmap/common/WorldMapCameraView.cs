/*
 * Drives the world map's orthographic camera by moving a rig transform to pan and changing the
 * camera's orthographic size to zoom. Signals subscribed in PostConstruct set the pan bounds, zoom
 * bounds, zoom value and rig position. Public methods take drag and pinch input and timed pan or
 * zoom requests. Each Update advances the two quart-ease-out tweens, fires each completion
 * callback once its timer is full, and then lets InertiaUtil apply drag inertia to the rig.
 * RefreshPanFrameBounds recomputes the pan limits whenever the zoom or the hard bounds change; it
 * measures the visible area through a second frame camera set to the target size.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models;
using System;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models.player;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
    [RequireComponent (typeof(Camera))]
	public class WorldMapCameraView : View 
	{
		[SerializeField]
		private Transform _rigRoot;
		[SerializeField]
		private Transform _offsetNode;
		[SerializeField]
		private Camera _frameCamera; //camera dedicated to getting normalized pan bounds across different device resolutions/aspect ratios. has a zero transform at all times
		
		private Camera _camera;
		private Vector3 _panToDestination;
		private float _panToTimer;
		internal Vector3 _offsetOriginPosition;
		private Vector3 _panToOrigin;
		private float _zoomToOrigin;
		private float _zoomToDestination;
		/// <summary>
		/// Starts full, so IsZooming is false and no zoom tween runs until CameraZoomTo resets the
		/// timer.
		/// </summary>
		private float _zoomToTimer = StaticGameProp.WorldMapCameraTransitionDuration;
		/// <summary>
		/// Default zoom range in orthographic-size units; SetCameraZoomBounds replaces it.
		/// </summary>
		private float _cameraMinZoom = 100f;
		private float _cameraMaxZoom = 400f;
		private Vector3 _zoomCenterGroundOrigin;
		/// <summary>
		/// Hard bounds are kept ordered per axis (min &lt;= max). The MMVector2 y component maps to
		/// world z, and _panBoundLength is max minus min.
		/// </summary>
		private MMVector2 _panBoundMinHard;
        private MMVector2 _panBoundMaxHard;
        private MMVector2 _panBoundLength;
        private Action _panToCallback;
        private Action _zoomToCallback;
        
		/// <summary>
		/// Owns the effective pan bounds (PanBoundMin/PanBoundMax) and the drag state; this view
		/// only feeds it input, bounds and the rig transform.
		/// </summary>
		private InertiaUtil _inertiaUtil = new InertiaUtil(StaticGameProp.WorldMapCameraInertiaLength, StaticGameProp.WorldMapCameraInertiaVelocityMultiplier,
			                                                StaticGameProp.WorldMapCameraInertiaHistoryDuration, StaticGameProp.WorldMapCameraDragThreshold, StaticGameProp.WorldMapCameraInertiaGraceFrames,
			                                                StaticGameProp.WorldMapCameraRubberbandDurationSeconds, true, true);
		[Inject]
		public SetCameraPanBoundsSignal SetCameraPanBoundsSignal { get; set; }
		[Inject]
		public SetCameraZoomBoundsSignal SetCameraZoomBoundsSignal { get; set; }
		[Inject]
		public SetCameraZoomValueSignal SetCameraZoomValueSignal { get; set; }
		[Inject]
		public SetCameraRigPositionSignal SetCameraRigPositionSignal { get; set; }

		public Camera WorldMapCamera { get { return _camera; } }
		
		/// <summary>
		/// Runs after injection, so the signal properties are set by this point; OnRemove detaches
		/// the same four listeners.
		/// </summary>
		[PostConstruct]
		public void PostConstruct()
		{
			SetCameraPanBoundsSignal.AddListener(SetCameraPanBounds);
			SetCameraZoomBoundsSignal.AddListener(SetCameraZoomBounds);
			SetCameraZoomValueSignal.AddListener(SetCameraZoomValue);
			SetCameraRigPositionSignal.AddListener(SetCameraRigPosition);
		}
		
		public void OnRemove()
		{
			SetCameraPanBoundsSignal.RemoveListener(SetCameraPanBounds);
			SetCameraZoomBoundsSignal.RemoveListener(SetCameraZoomBounds);
			SetCameraZoomValueSignal.RemoveListener(SetCameraZoomValue);
			SetCameraRigPositionSignal.RemoveListener(SetCameraRigPosition);
		}
		
		protected override void Start()
		{
			base.Start();
			
			_camera = GetComponent<Camera>();
			// The starting size of 200 is set regardless of the zoom bounds; it lies inside the
			// default 100..400 range.
			_camera.orthographicSize = 200;
			
			_offsetOriginPosition = _offsetNode.localPosition;
		}
		
		protected override void Update() 
		{
			base.Update();
			
			// panning
			if( _panToTimer < StaticGameProp.WorldMapCameraTransitionDuration )
			{
				// Clamping the timer makes the last tween frame land exactly on the duration, so
				// the eased percent reaches 1.
				_panToTimer = Math.Min( StaticGameProp.WorldMapCameraTransitionDuration, _panToTimer + Time.deltaTime );
				
				float panPercent = (float)TweenFunctions.QuartEaseOut( _panToTimer, 0, 1, StaticGameProp.WorldMapCameraTransitionDuration );
				// The destination is clamped to the current inertia bounds on every frame (x to x,
				// z to the bound's y), so bound changes made mid-tween still apply; height is not
				// clamped.
				_rigRoot.position = Vector3.Lerp( _panToOrigin, new Vector3( Mathf.Clamp( _panToDestination.x, _inertiaUtil.PanBoundMin.x, _inertiaUtil.PanBoundMax.x ), 
				                                                                              _panToDestination.y, 
				                                                            Mathf.Clamp( _panToDestination.z, _inertiaUtil.PanBoundMin.y, _inertiaUtil.PanBoundMax.y ) ), panPercent );
		    }
		    // If we are not lerping, make sure we fire the callback
		    else if( _panToCallback != null )
		    {
		    	_panToCallback();
		    	_panToCallback = null;
		    }
		    
		    // zooming
		    if( IsZooming() )
		    {
		    	// Same timer pattern as the pan tween; only the main camera's size is tweened,
		    	// because CameraZoomTo already set the frame camera to the destination.
		    	_zoomToTimer = Math.Min( StaticGameProp.WorldMapCameraTransitionDuration, _zoomToTimer + Time.deltaTime );
		    	
		    	float zoomPercent = (float)TweenFunctions.QuartEaseOut( _zoomToTimer, 0, 1, StaticGameProp.WorldMapCameraTransitionDuration );
		    	_camera.orthographicSize = Mathf.Lerp( _zoomToOrigin, _zoomToDestination, zoomPercent );
		    }
		    // If we are not lerping, make sure we fire the callback
		    else if( _zoomToCallback != null )
		    {
		    	_zoomToCallback();
		    	_zoomToCallback = null;
		    }
			
			// Inertia runs after both tweens, so it can still move the rig during the same frame.
			_inertiaUtil.Update( _rigRoot );
		}
		
		public void StartPanCamera( Vector2 screenPosition )
		{
			_inertiaUtil.StartPanCamera( screenPosition, _camera);
		}
		
		public void UpdatePanCamera( Vector2 screenPosition )
		{
			_inertiaUtil.UpdatePanCamera( screenPosition, _rigRoot, _camera);
		}
		
		public void EndPanCamera( Vector2 screenPosition )
		{
			_inertiaUtil.EndPanCamera( screenPosition, _rigRoot);
		}
		
		/// <summary>
		/// Clears the recorded drag points without going through EndPanCamera.
		/// </summary>
		public void KillPanCamera()
		{
			_inertiaUtil.ClearDragPointHistory();
		}
		
		/// <summary>
		/// Example: with bounds 100..400, a value of 0.5 gives 300 * 0.5 + 100 = 250. Filling the
		/// zoom timer cancels any running zoom tween. The call does nothing before Start has set
		/// _camera.
		/// </summary>
		private void SetCameraZoomValue( float zoomPercentage )
		{
			if( _camera != null )
			{
	            _zoomToTimer = StaticGameProp.WorldMapCameraTransitionDuration;
				_camera.orthographicSize = ( _cameraMaxZoom - _cameraMinZoom ) * zoomPercentage + _cameraMinZoom;
				_frameCamera.orthographicSize = _camera.orthographicSize;
				RefreshPanFrameBounds();
			}
		}
		

		/// <summary>
		/// Records the ground point under the pinch centre so that UpdateZoomCamera can keep it
		/// under the fingers.
		/// </summary>
		public void StartZoomCamera( Vector2 centerScreenPosition )
		{
			_zoomCenterGroundOrigin = _inertiaUtil.ScreenToGroundPosition( centerScreenPosition, _camera );
		}
		
		public void UpdateZoomCamera( float delta, Vector2 centerScreenPosition )
		{
			//zooming camera
			if( delta < 0 )
			{
				_camera.orthographicSize = Mathf.Clamp( _camera.orthographicSize + 10f, _cameraMinZoom, _cameraMaxZoom );
				_frameCamera.orthographicSize = _camera.orthographicSize;
				RefreshPanFrameBounds();
			}
			else
			{
				_camera.orthographicSize = Mathf.Clamp( _camera.orthographicSize - 10f, _cameraMinZoom, _cameraMaxZoom );
				_frameCamera.orthographicSize = _camera.orthographicSize;
				RefreshPanFrameBounds();
			}
			
			//adjusting camera root
			Vector3 nowGroundPosition = _inertiaUtil.ScreenToGroundPosition( centerScreenPosition, _camera );
			Vector3 groundPositionDeltaFromOrigin = _zoomCenterGroundOrigin - nowGroundPosition;
			_rigRoot.position = new Vector3( Mathf.Clamp( _rigRoot.position.x + groundPositionDeltaFromOrigin.x, _inertiaUtil.PanBoundMin.x, _inertiaUtil.PanBoundMax.x ), 
			                                 _rigRoot.position.y, 
			                                 Mathf.Clamp( _rigRoot.position.z + groundPositionDeltaFromOrigin.z, _inertiaUtil.PanBoundMin.y, _inertiaUtil.PanBoundMax.y ) );
		}

		/// <summary>
		/// Takes the distance from the rig to the ground under the frame camera's screen (0,0)
		/// corner as the visible extent. The allowed span is the hard length minus that extent, at
		/// least 1, centred on the hard area. Example: hard x 0..1000 with extent 300 gives a span
		/// of 700, so x is limited to 150..850. With a length of 200 and an extent of 300 the span
		/// is 1, giving 99.5..100.5.
		/// </summary>
		private void RefreshPanFrameBounds()
		{
			Vector3 cameraFramePosition = _inertiaUtil.ScreenToGroundPosition( Vector2.zero, _frameCamera );

			float frameBoundX = _rigRoot.position.x - cameraFramePosition.x;
		    float frameBoundZ = _rigRoot.position.z - cameraFramePosition.z;
		    float normalizedFrameBoundX = Mathf.Max(_panBoundLength.x - frameBoundX, 1f);
		    float normalizedFrameBoundZ = Mathf.Max(_panBoundLength.y - frameBoundZ, 1f);
		    
		    //some limitations until we are panning somewhere, otherwise inertia will make us jump on start
		    //bug appears when pan area size less then camera frame boundaries size
		    MMVector2 adjustedPanBoundMin = new MMVector2( _panBoundMinHard.x + _panBoundLength.x * 0.5f - normalizedFrameBoundX * 0.5f, 
		                                                   _panBoundMinHard.y + _panBoundLength.y * 0.5f - normalizedFrameBoundZ * 0.5f );
	        MMVector2 adjustedPanBoundMax = new MMVector2( _panBoundMinHard.x + _panBoundLength.x * 0.5f + normalizedFrameBoundX * 0.5f, 
	                                                       _panBoundMinHard.y + _panBoundLength.y * 0.5f + normalizedFrameBoundZ * 0.5f ); 
	        
	        // Also passes the rubber-band distance and the larger hard-bound length to
	        // InertiaUtil.
	        _inertiaUtil.SetCameraPanBounds( adjustedPanBoundMin, adjustedPanBoundMax, StaticGameProp.WorldMapNormalRubberbandUnits, Mathf.Max(_panBoundLength.x, _panBoundLength.y) );
		}

		/// <summary>
		/// Sorts the corners per axis. Example: min (500,0) and max (100,300) become min (100,0),
		/// max (500,300) and length (400,300). The bounds are then refreshed for the frame camera's
		/// current size.
		/// </summary>
		public void SetCameraPanBounds( MMVector2 minBound, MMVector2 maxBound )
		{
			_panBoundMinHard = new MMVector2( Math.Min( minBound.x, maxBound.x ), Math.Min( minBound.y, maxBound.y ) );
			_panBoundMaxHard = new MMVector2( Math.Max( minBound.x, maxBound.x ), Math.Max( minBound.y, maxBound.y ) );
			_panBoundLength = new MMVector2( ( _panBoundMaxHard.x - _panBoundMinHard.x ), ( _panBoundMaxHard.y - _panBoundMinHard.y ) );
		    RefreshPanFrameBounds();
		}

		/// <summary>
		/// Filling the pan timer stops a running tween from overwriting this position next frame; a
		/// pending pan callback then fires on the next Update.
		/// </summary>
		private void SetCameraRigPosition(MMVector3 position)
		{
			_panToTimer = StaticGameProp.WorldMapCameraTransitionDuration;
			_rigRoot.position = MMVector3.ToVector3(position);
		}

		/// <summary>
		/// The origin is the rig position at the time of the call, and clamping happens per frame
		/// in Update. Any previous pan callback is replaced without being called.
		/// </summary>
		public void CameraPanTo(MMVector3 position, Action callback)
		{
			_panToTimer = 0;
			_panToDestination = new Vector3( position.x, position.y, position.z );
			_panToOrigin = _rigRoot.position;
			_panToCallback = callback;
		}
		
		/// <summary>
		/// A start of 0 or less counts as "from the current size", so 0 cannot request the minimum
		/// explicitly. Example: bounds 100..400 and end 0.25 give a destination of 175. The frame
		/// camera jumps to the destination immediately so the pan bounds match the final zoom
		/// throughout the tween. Any previous zoom callback is replaced without being called.
		/// </summary>
		public void CameraZoomTo( float startZoomPct, float endZoomPct, Action callback )
		{
			// If we pass in a start zoom percentage, calculate the exact value
			if( startZoomPct > 0 )
			{
				_zoomToOrigin = Mathf.Clamp( ( _cameraMaxZoom - _cameraMinZoom ) * startZoomPct + _cameraMinZoom, _cameraMinZoom, _cameraMaxZoom );
			}
			// If we don't pass in a start zoom, lerp from the current camera setting
			else if( _camera != null )
			{
				_zoomToOrigin = _camera.orthographicSize;
			}
			else
			{
				_zoomToOrigin = _cameraMinZoom;
			}

	    	_zoomToDestination = Mathf.Clamp( ( _cameraMaxZoom - _cameraMinZoom ) * endZoomPct + _cameraMinZoom, _cameraMinZoom, _cameraMaxZoom );
			
			_zoomToTimer = 0;
			
			_frameCamera.orthographicSize = _zoomToDestination;
			RefreshPanFrameBounds();

			_zoomToCallback = callback;
		}
		
		/// <summary>
		/// Only stores the values: the current size is neither re-clamped nor the pan bounds
		/// refreshed until the next zoom call.
		/// </summary>
		public void SetCameraZoomBounds( float minZoom, float maxZoom )
		{
			_cameraMinZoom = minZoom;
			_cameraMaxZoom = maxZoom;
		}
		
		public float MinCameraZoom { get { return _cameraMinZoom; } }
		public float MaxCameraZoom { get { return _cameraMaxZoom; } }

        /// <summary>
        /// Unclamped instant move; filling the timer cancels a running pan tween, whose callback
        /// then fires on the next Update.
        /// </summary>
        public void CenterCameraOnPosition(Vector3 position)
        {
			_rigRoot.position = position;
			_panToTimer = StaticGameProp.WorldMapCameraTransitionDuration;
        }

        /// <summary>
        /// True only during a CameraZoomTo tween; pinch zooming through UpdateZoomCamera never
        /// counts.
        /// </summary>
        public bool IsZooming()
        {
        	return _zoomToTimer < StaticGameProp.WorldMapCameraTransitionDuration;
        }

		public Vector3 GetRigPosition()
		{
			return _rigRoot.position;
		}

	}
}
