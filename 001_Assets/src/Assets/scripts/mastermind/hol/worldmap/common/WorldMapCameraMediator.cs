/*
 * Turns touch input into world map camera pans and pinch zooms. It also forwards pan, zoom and
 * set-position signals to the camera view. Each frame, input is ignored while a tutorial is active
 * or a signal-driven pan or zoom runs. One touch drives a drag, two touches drive a pinch, and any
 * other count does nothing. Gesture state is a flags value plus a list of finger ids per gesture.
 * A drag follows only the finger that started it, and a pinch only its two fingers. New gestures
 * do not start on touches that hit UI other than the UI root or a world map node.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.tutorial;
using mastermind.core.util;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.hol.worldmap;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public class WorldMapCameraMediator : Mediator
    {
		[Inject] public WorldMapCameraView View { get; set; }
		[Inject] public WorldMapSetCameraPositionSignal WorldMapSetCameraPositionSignal { get; set; }
		[Inject] public CameraPanToSignal CameraPanToSignal { get; set; }
		[Inject] public CameraZoomToSignal CameraZoomToSignal { get; set; }
		[Inject] public ITutorialController TutorialController { get; set; }

        /// <summary>
        /// Flags let dragging and pinching be set together, though starting a pinch kills any drag
        /// in progress.
        /// </summary>
        [Flags]
        public enum GestureState
        {
            None     = 0x0,
            Dragging = 0x1,
            Pinching = 0x2,
        }

        public enum MouseButton
        {
            Left,
            Right,
            Middle,
            None
        }

        private GestureState _currentGestureState;

        /// <summary>
        /// Holds the screen distance between the pinch fingers at the last applied zoom step. It
        /// serves as the baseline for the next step.
        /// </summary>
        private float _pinchDistance;
        /// <summary>
        /// Set by CameraPanTo and CameraZoomTo, and cleared only by the view's completion callback.
        /// </summary>
        private bool _panningZooming;
        private bool BlockInputParse { get { return TutorialController.HasActiveTutorial || _panningZooming; } }

        /// <summary>
        /// Start fills this with one list per GestureState value, including None. The drag and
        /// pinch code indexes it directly.
        /// </summary>
        private Dictionary<GestureState, List<int>> _gestureTouchDict = new Dictionary<GestureState, List<int>>();

        /// <summary>
        /// A single instance is reused for every UI raycast.
        /// </summary>
        private UICamera.MouseOrTouch _input = new UICamera.MouseOrTouch();

        /// <summary>
        /// Input counts as blocked only when the NGUI raycast hits something that is neither the UI
        /// root nor tagged WorldMapNode. A touch on empty space, the root or a map node starts a
        /// gesture.
        /// </summary>
        private bool IsUIBlockingInput(Vector3 inputPosition)
        {
            _input.pos = inputPosition;
            UICamera.Raycast(_input);
            return _input.current != null && _input.current.GetComponent<UIRoot>() == null && _input.current.tag != "WorldMapNode";
        }

        /// <summary>
        /// Listeners added here are removed in OnRemove, so the view stops receiving pan and zoom
        /// requests once the mediator is removed.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            WorldMapSetCameraPositionSignal.AddListener(OnWorldMapSetCameraPosition);
            CameraPanToSignal.AddListener(CameraPanTo);
            CameraZoomToSignal.AddListener(CameraZoomTo);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            WorldMapSetCameraPositionSignal.RemoveListener(OnWorldMapSetCameraPosition);
            CameraPanToSignal.RemoveListener(CameraPanTo);
            CameraZoomToSignal.RemoveListener(CameraZoomTo);
        }

		/// <summary>
		/// Sets the block flag and drops all gesture tracking before panning, so a touch in
		/// progress is not resumed when the pan completes.
		/// </summary>
		public void CameraPanTo(MMVector3 position)
		{
			_panningZooming = true;
			ResetGestureStates();
			View.CameraPanTo(position, () => { _panningZooming = false; });
		}

		/// <summary>
		/// Works like CameraPanTo. Input stays blocked until the view invokes the callback at the
		/// end of the zoom.
		/// </summary>
		public void CameraZoomTo(float startZoomPct, float endZoomPct)
		{
			_panningZooming = true;
			ResetGestureStates();
			View.CameraZoomTo(startZoomPct, endZoomPct, () => { _panningZooming = false; });
		}

		private void OnWorldMapSetCameraPosition(Vector3 position)
        {
            View.CenterCameraOnPosition(position);
        }

        /// <summary>
        /// Clears only local state, and the view receives no end or kill call. The ContainsKey
        /// guard lets this run before Start has filled the dictionary.
        /// </summary>
        private void ResetGestureStates()
        {
            _currentGestureState = GestureState.None;
            var states = Enum.GetValues(typeof(GestureState));
            foreach (GestureState state in states)
            {
                if (_gestureTouchDict.ContainsKey(state))
                    _gestureTouchDict[state].Clear();
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            ResetGestureStates();
        }

        private void Start()
        {
            var gestures = Enum.GetValues(typeof(GestureState));
            foreach (GestureState gesture in gestures)
                _gestureTouchDict.Add(gesture, new List<int>());
        }

        /// <summary>
        /// Touch counts of three or more match no case, so nothing is parsed that frame.
        /// </summary>
        private void Update()
        {
            if (BlockInputParse)
                return;

            switch (Input.touchCount)
            {
                case 2:
                    ParseMultiTouch(Input.touches);
                    break;

                case 1:
                    ParseSingleTouch(Input.GetTouch(0));
                    break;

                case 0:
                    break;
            }
        }

        /// <summary>
        /// Ends the drag at the given position through EndPanCamera. KillDragGesture instead aborts
        /// it through KillPanCamera, without a position.
        /// </summary>
        private void EndDragGesture(Vector3 inputPosition)
        {
            _gestureTouchDict[GestureState.Dragging].Clear();
            _currentGestureState &= ~GestureState.Dragging;

            View.EndPanCamera(inputPosition);
        }

        private void KillDragGesture()
        {
            _gestureTouchDict[GestureState.Dragging].Clear();
            _currentGestureState &= ~GestureState.Dragging;
            View.KillPanCamera();
        }

        private void UpdateDragGesture(Vector3 inputPosition)
        {
            View.UpdatePanCamera(inputPosition);
        }

        /// <summary>
        /// The finger id is stored so later single touches can be matched to the finger that began
        /// the drag.
        /// </summary>
        private void StartDragGesture(Vector3 inputPosition, int fingerId = 0)
        {
            _currentGestureState |= GestureState.Dragging;
            _gestureTouchDict[GestureState.Dragging].Add(fingerId);
            View.StartPanCamera(inputPosition);
        }

        /// <summary>
        /// While dragging, the drag ends if no finger is recorded or a pinch is still flagged.
        /// Otherwise only the recorded finger updates or ends it, and any other finger is ignored.
        /// A new drag starts only from the None state, so a lone touch left over while only
        /// Pinching is set does nothing.
        /// </summary>
        void ParseSingleTouch(Touch touch)
        {
            if (_currentGestureState.Has(GestureState.Dragging))
            {
                if (_gestureTouchDict[GestureState.Dragging].Count <= 0
                    || _currentGestureState.Has(GestureState.Pinching))
                {
                    EndDragGesture(touch.position);
                    return;
                }

                if (touch.fingerId == _gestureTouchDict[GestureState.Dragging][0])
                {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        EndDragGesture(touch.position);
                    else
                        UpdateDragGesture(touch.position);

                    return;
                }
            }
            else if (_currentGestureState == GestureState.None)
            {
                // Touches on blocking UI never start a drag, and an ending touch is not started as
                // one.
                if (IsUIBlockingInput(touch.position))
                    return;

                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    // if we're already dragging, don't start another drag event
                    StartDragGesture(touch.position, touch.fingerId);
                }
            }
        }

        /// <summary>
        /// The first frame of a pinch records both finger ids, the baseline distance and the
        /// midpoint, and kills any drag. Later frames read the two pinch fingers' positions. If
        /// either finger ends or is cancelled, the pinch is dropped without notifying the view.
        /// </summary>
        private void ParseMultiTouch(Touch[] touches)
        {
            if (touches.Length < 2)
                return;

            if (!_currentGestureState.Has(GestureState.Pinching))
            {
                if (IsUIBlockingInput(touches[0].position) || IsUIBlockingInput(touches[1].position))
                    return;

                _currentGestureState |= GestureState.Pinching;
                _gestureTouchDict[GestureState.Pinching].Add(touches[0].fingerId);
                _gestureTouchDict[GestureState.Pinching].Add(touches[1].fingerId);

                _pinchDistance = Vector2.Distance(touches[0].position, touches[1].position);
                Vector2 midPoint = GetVector2Midpoint(touches[0].position, touches[1].position);
                
                View.StartZoomCamera(midPoint);

                // stop dragging until zoom is complete
                if (_currentGestureState.Has(GestureState.Dragging))
                    KillDragGesture();
            }
            else
            {
                var touchIDs = _gestureTouchDict[GestureState.Pinching];
                Vector2 touchPos1 = Vector2.zero;
                Vector2 touchPos2 = Vector2.zero;
                for (int i = 0; i < touches.Length; i++)
                {
                    if (!touchIDs.Contains(touches[i].fingerId))
                        continue;

                    if (touches[i].phase == TouchPhase.Canceled || touches[i].phase == TouchPhase.Ended)
                    {
                        touchIDs.Clear();
                        _currentGestureState &= ~GestureState.Pinching;
                        return;
                    }

                    if (touchPos1 == Vector2.zero)
                        touchPos1 = touches[i].position;
                    else
                    {
                        touchPos2 = touches[i].position;
                        break;
                    }
                }

                // Zoom applies only once the change reaches the threshold, and the baseline moves
                // only then, so small moves accumulate. Example: baseline 200, threshold 10. At
                // 205 the delta of 5 is ignored. At 215 the view gets a delta of 15, and the
                // baseline becomes 215.
                float newPinchDistance = Vector2.Distance(touchPos1, touchPos2);

                // only zoom when we hit our pinch delta threshold
                float distance = newPinchDistance - _pinchDistance;

                if (Mathf.Abs(distance) >= StaticGameProp.PinchThresholdDelta)
                {
                    // The midpoint uses the first two raw touches, not the pinch ids.
                    var midPoint = GetVector2Midpoint(touches[0].position, touches[1].position);
                    View.UpdateZoomCamera(newPinchDistance - _pinchDistance, midPoint);
                    _pinchDistance = newPinchDistance;
                }
            }
        }

        /// <summary>
        /// Averages the two points component by component. Example: (100, 200) and (300, 400) give
        /// (200, 300).
        /// </summary>
        private Vector2 GetVector2Midpoint(Vector2 a, Vector2 b)
        {
            return new Vector2((a.x + b.x) * 0.5f, (a.y + b.y) * 0.5f);
        }
    }
}
