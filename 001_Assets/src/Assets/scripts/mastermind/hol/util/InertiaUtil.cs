/*
 * Pans a camera transform across the y = 0 ground plane by drag gestures, then either carries it
 * on with easing inertia or springs it back from a rubber-band overshoot. StartPanCamera resets
 * state, UpdatePanCamera runs each drag frame to move the transform and queue recent samples, and
 * EndPanCamera turns those samples into a release velocity or starts the spring-back. Update must
 * run every frame to play whichever animation is active, inertia first. Movement is clamped to the
 * bounds from SetCameraPanBounds, so they should be set before panning.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.util
{
	public class InertiaUtil
	{
		private readonly float InertiaLength;
		private readonly float InertiaVelocityMultiplier;
		/// <summary>
		/// Used as a maximum count of queued drag samples, not as a time span.
		/// </summary>
		private readonly float InertiaHistoryDuration;
		private readonly float DragThreshold; // in units
		private readonly float GraceFrames;
		private readonly float RubberbandLength;
		private float _inertiaDragVelocity;
		private Vector3 _inertiaDirection;
		/// <summary>
		/// Each animation timer runs from 0 up to its length, and the animation is active only
		/// while the timer is below that length.
		/// </summary>
		private float _inertiaTimer;
		private MMVector2 _panBoundMin;
		private MMVector2 _panBoundMax;
		private Vector3 _panGroundOrigin;
		private Vector3 _dragLastPosition;
		private int _dragGestureIdleFrames;
		private Plane _collisionPlane;
		private readonly bool _trackHorizontal;
		private readonly bool _trackVertical;
		private Queue<DragPoint> _dragPointHistory = new Queue<DragPoint>();
		private float _panRubberbandBound;
		private Vector2 _rubberBoundMin;
		private Vector2 _rubberBoundMax;
		private Vector2 _panRubberbandCurrentValue;
		/// <summary>
		/// A y of -1 means no overshooting ground point has been recorded yet; points on the ground
		/// plane have y 0.
		/// </summary>
		private Vector3 _panRubberbandLastGroundPosX;
		private Vector3 _panRubberbandLastGroundPosZ;
		private float _rubberbandTimer;
		private Vector3 _rubberbandAutoStartPos;
		private Vector3 _rubberbandAutoDestPos;
		private float _panTotalUnits = 0f;
		public MMVector2 PanBoundMin
		{
			get { return _panBoundMin; }
		}

		public MMVector2 PanBoundMax
		{
			get { return _panBoundMax; }
		}

		/// <summary>
		/// One accepted drag sample; TimeMilliseconds holds the Time.deltaTime of the frame it was
		/// taken in.
		/// </summary>
		private class DragPoint
		{
			public float Distance;
			public Vector3 InputPosition;
			public Vector3 GroundPosition;
			public float TimeMilliseconds;
		}

		public InertiaUtil(float inertiaLength, float inertiaVelocityMult, float inertiaHistoryDuration, float dragThreshold, float graceFrames, float rubberbandLength, bool trackHorzontal = true, bool trackVertical = true)
		{
			InertiaLength = inertiaLength;
			InertiaVelocityMultiplier = inertiaVelocityMult;
			InertiaHistoryDuration = inertiaHistoryDuration;
			DragThreshold = dragThreshold;
			GraceFrames = graceFrames;
			_trackHorizontal = trackHorzontal;
			_trackVertical = trackVertical;
			// Upward-facing plane through the origin; all screen-to-world projection hits this
			// plane.
			_collisionPlane = new Plane();
			_collisionPlane.SetNormalAndPosition(Vector3.up, Vector3.zero);
			_panRubberbandLastGroundPosX = new Vector3(0f, -1f, 0f);
			_panRubberbandLastGroundPosZ = new Vector3(0f, -1f, 0f);
			RubberbandLength = rubberbandLength;
			// Starting the timer at its length leaves the spring-back idle until EndPanCamera
			// resets it.
			_rubberbandTimer = RubberbandLength;
		}

		public void SetCameraPanBounds(MMVector2 minBound, MMVector2 maxBound, float rubberbandBound = 0f, float rubberbandGestureUnits = -1f)
		{
			// Min and max are taken per axis, so swapped corners still give a valid box.
			_panBoundMin = new MMVector2(System.Math.Min(minBound.x, maxBound.x), System.Math.Min(minBound.y, maxBound.y));
			_panBoundMax = new MMVector2(System.Math.Max(minBound.x, maxBound.x), System.Math.Max(minBound.y, maxBound.y));
			if (rubberbandGestureUnits > 0f)
			{
				_panTotalUnits = rubberbandGestureUnits;
			}
			else
			{
				// Without an explicit value the overshoot scale is the larger span: bounds (0,0)
				// to (10,4) give 10.
				_panTotalUnits = (_panBoundMax.x - _panBoundMin.x > _panBoundMax.y - _panBoundMin.y) ? _panBoundMax.x - _panBoundMin.x : _panBoundMax.y - _panBoundMin.y;
			}
			_panRubberbandBound = rubberbandBound;
			// The rubber box widens the hard bounds by rubberbandBound on every side and is the
			// outer limit while dragging.
			_rubberBoundMin = new Vector2(_panBoundMin.x - rubberbandBound, _panBoundMin.y - rubberbandBound);
			_rubberBoundMax = new Vector2(_panBoundMax.x + rubberbandBound, _panBoundMax.y + rubberbandBound);
		}

		public void Update(Transform trans)
		{
			if (_inertiaTimer < InertiaLength)
			{
				_inertiaTimer = System.Math.Min(InertiaLength, _inertiaTimer + Time.deltaTime);
				var percentageComplete = (float) TweenFunctions.QuartEaseOut(_inertiaTimer, 0, 1, InertiaLength);
				// Speed eases from the release velocity to zero on a quartic ease-out; each frame
				// moves along the fixed direction by speed times deltaTime, clamped to the hard
				// bounds.
				float val = Mathf.Lerp(_inertiaDragVelocity, 0f, percentageComplete);
				Vector3 localGestureMovement = _inertiaDirection * (val * Time.deltaTime);
				trans.position = new Vector3(Mathf.Clamp(trans.position.x + localGestureMovement.x, _panBoundMin.x, _panBoundMax.x), trans.position.y, Mathf.Clamp(trans.position.z + localGestureMovement.z, _panBoundMin.y, _panBoundMax.y));
			}
			else if (_rubberbandTimer < RubberbandLength)
			{
				_rubberbandTimer = System.Math.Min(RubberbandLength, _rubberbandTimer + Time.deltaTime);
				var percentageComplete = (float) TweenFunctions.QuartEaseOut(_rubberbandTimer, 0, 1, RubberbandLength);
				// Interpolates from where the drag ended to the recorded target on each
				// overshooting axis.
				trans.position = Vector3.Lerp(_rubberbandAutoStartPos, _rubberbandAutoDestPos, percentageComplete);
			}
		}

		public void Stop()
		{
			_inertiaTimer = InertiaLength;
			_rubberbandTimer = RubberbandLength;
			_inertiaDragVelocity = 0f;
		}

		public void StartPanCamera(Vector2 screenPosition, Camera camera)
		{
			Stop();
			ClearDragPointHistory();
			// The ground point under the first touch is the anchor that later frames keep under
			// the finger.
			_panGroundOrigin = ScreenToGroundPosition(screenPosition, camera);
			_dragLastPosition = screenPosition;
			_inertiaDragVelocity = 0f;
			_dragGestureIdleFrames = 0;
			_panRubberbandLastGroundPosX = new Vector3(0f, -1f, 0f);
			_panRubberbandLastGroundPosZ = new Vector3(0f, -1f, 0f);
			_panRubberbandCurrentValue = new Vector2(0f, 0f);
			_rubberbandTimer = RubberbandLength;
		}

		public void UpdatePanCamera(Vector2 screenPosition, Transform trans, Camera camera)
		{
			// A locked axis reuses the last accepted screen coordinate, so movement on it never
			// counts.
			if (!_trackHorizontal)
			{
				screenPosition.x = _dragLastPosition.x;
			}
			if (!_trackVertical)
			{
				screenPosition.y = _dragLastPosition.y;
			}
			var newGround = ScreenToGroundPosition(screenPosition, camera);
			// diff is how far the camera must shift for the anchor to sit under the finger again;
			// adding it to the current position keeps the ground glued to the touch.
			var diff = _panGroundOrigin - newGround;
			float dragDistance = Vector3.Distance(_dragLastPosition, (Vector3)screenPosition);
			// Movement below DragThreshold is ignored and counted as an idle frame instead.
			if (dragDistance >= DragThreshold)
			{
				_dragLastPosition = (Vector3)screenPosition;
				_dragGestureIdleFrames = 0;
				float distance = 0f;
				// Peek returns the oldest queued sample, so the distance spans from the start of
				// the window to this point.
				if (_dragPointHistory.Count == 0)
				{
					distance = Vector3.Distance(_panGroundOrigin, newGround);
				}
				else
				{
					distance = Vector3.Distance(_dragPointHistory.Peek().GroundPosition, newGround);
				}
				if (_dragPointHistory.Count >= InertiaHistoryDuration)
				{
					_dragPointHistory.Dequeue();
				}
				_dragPointHistory.Enqueue(new DragPoint
				{
					InputPosition = new Vector3(screenPosition.x, 0, screenPosition.y),
					GroundPosition = newGround,
					Distance = distance,
					TimeMilliseconds = Time.deltaTime
				});
				Vector2 outside = new Vector2(0f, 0f);
				float x = trans.position.x + diff.x;
				if (_trackHorizontal)
				{
					if (_panRubberbandBound <= 0f)
					{
						x = Mathf.Clamp(x, _panBoundMin.x, _panBoundMax.x);
					}
					else
					{
						// The spring-back target is the crossed bound, or the current position
						// while inside.
						if (x < _panBoundMin.x)
						{
							outside.x = (x - _panBoundMin.x);
							_rubberbandAutoDestPos.x = _panBoundMin.x;
						}
						else if (x > _panBoundMax.x)
						{
							outside.x = (x - _panBoundMax.x);
							_rubberbandAutoDestPos.x = _panBoundMax.x;
						}
						else
						{
							_rubberbandAutoDestPos.x = trans.position.x;
						}
						if (outside.x != 0f)
						{
							// Overshoot scales linearly: bounds 0 to 10, rubberbandBound 2, total
							// 10 and x at 13 give outside 3, percentage 0.3 and offset +0.6, so x
							// becomes 10.6.
							var percentageComplete = (float) TweenFunctions.Linear(System.Math.Min(Mathf.Abs(outside.x), _panTotalUnits), 0, 1, _panTotalUnits);
							// The offset only changes once a previous overshooting frame stored a
							// ground point, so the first frame past the bound stays on the bound.
							if (_panRubberbandLastGroundPosX.y == 0f)
							{
								_panRubberbandCurrentValue.x = ((outside.x > 0f) ? 1 : - 1) * (_panRubberbandBound * percentageComplete);
							}
							_panRubberbandLastGroundPosX = newGround;
						}
						else
						{
							_panRubberbandCurrentValue.x = 0f;
						}
						x = Mathf.Clamp(Mathf.Clamp(x, _panBoundMin.x, _panBoundMax.x) + _panRubberbandCurrentValue.x, _rubberBoundMin.x, _rubberBoundMax.x);
					}
				}
				else
				{
					x = trans.position.x;
				}
				float z = trans.position.z + diff.z;
				if (_trackVertical)
				{
					if (_panRubberbandBound <= 0f)
					{
						z = Mathf.Clamp(z, _panBoundMin.y, _panBoundMax.y);
					}
					else
					{
						if (z < _panBoundMin.y)
						{
							outside.y = (z - _panBoundMin.y);
							_rubberbandAutoDestPos.z = _panBoundMin.y;
						}
						else if (z > _panBoundMax.y)
						{
							outside.y = (z - _panBoundMax.y);
							_rubberbandAutoDestPos.z = _panBoundMax.y;
						}
						else
						{
							_rubberbandAutoDestPos.z = trans.position.z;
						}
						if (outside.y != 0f)
						{
							var percentageComplete = (float) TweenFunctions.Linear(System.Math.Min(Mathf.Abs(outside.y), _panTotalUnits), 0, 1, _panTotalUnits);
							if (_panRubberbandLastGroundPosZ.y == 0f)
							{
								_panRubberbandCurrentValue.y = ((outside.y > 0f) ? 1 : - 1) * (_panRubberbandBound * percentageComplete);
							}
							_panRubberbandLastGroundPosZ = newGround;
						}
						else
						{
							_panRubberbandCurrentValue.y = 0f;
						}
						z = Mathf.Clamp(Mathf.Clamp(z, _panBoundMin.y, _panBoundMax.y) + _panRubberbandCurrentValue.y, _rubberBoundMin.y, _rubberBoundMax.y);
					}
				}
				else
				{
					z = trans.position.z;
				}
				trans.position = new Vector3(x, trans.position.y, z);
			}
			else if (_dragGestureIdleFrames >= GraceFrames)
			{
				// After GraceFrames idle frames the samples are dropped, so releasing after a
				// pause starts no inertia.
				ClearDragPointHistory();
			}
			else
			{
				_dragGestureIdleFrames++;
			}
		}

		public void EndPanCamera(Vector2 screenPosition, Transform trans)
		{
			if (!_trackHorizontal)
			{
				screenPosition.x = _dragLastPosition.x;
			}
			if (!_trackVertical)
			{
				screenPosition.y = _dragLastPosition.y;
			}
			_dragGestureIdleFrames = 0;
			// A nonzero rubber offset means the drag ended past a bound: samples are dropped so no
			// inertia starts, and the spring-back runs from the current position to the target.
			if (_panRubberbandCurrentValue != Vector2.zero)
			{
				_dragPointHistory.Clear();
				_rubberbandTimer = 0f;
				_rubberbandAutoStartPos = trans.position;
				_rubberbandAutoDestPos.y = trans.position.y;
				if (!_trackHorizontal)
				{
					_rubberbandAutoDestPos = new Vector3(trans.position.x, trans.position.y, _rubberbandAutoDestPos.z);
				}
				if (!_trackVertical)
				{
					_rubberbandAutoDestPos = new Vector3(_rubberbandAutoDestPos.x, trans.position.y, trans.position.z);
				}
			}
			if (_dragPointHistory.Count <= 0)
			{
				return;
			}
			// Release speed is mean sample distance over mean deltaTime, times the multiplier;
			// three samples of 0.5 units at 0.02 s give 25 units per second before scaling.
			_inertiaDragVelocity = 0f;
			float timeMS = 0f;
			foreach (var point in _dragPointHistory)
			{
				_inertiaDragVelocity += point.Distance;
				timeMS += point.TimeMilliseconds;
			}
			_inertiaDragVelocity /= _dragPointHistory.Count;
			timeMS /= _dragPointHistory.Count;
			_inertiaDragVelocity /= timeMS;
			_inertiaDragVelocity *= InertiaVelocityMultiplier;
			Vector3 dragFirst = _dragPointHistory.Peek().InputPosition;
			Vector3 dragLast = _dragPointHistory.Last().InputPosition;
			// Identical first and last samples give no direction, so inertia is not started.
			if (dragFirst == dragLast)
			{
				return;
			}
			// Screen x and y were stored as X and Z; the direction is negated because the camera
			// moves opposite to the finger.
			_inertiaDirection = dragLast - dragFirst;
			_inertiaDirection = _inertiaDirection.normalized;
			_inertiaDirection = new Vector3( - _inertiaDirection.x, 0f, - _inertiaDirection.z);
			_inertiaTimer = 0f;
		}

		public void ClearDragPointHistory()
		{
			_dragPointHistory.Clear();
		}

		public Vector3 ScreenToGroundPosition(Vector2 screenPosition, Camera camera)
		{
			Ray ray = camera.ScreenPointToRay((Vector3)screenPosition);
			float distance;
			// A ray parallel to or facing away from the plane misses, and the origin is returned
			// instead.
			if (_collisionPlane.Raycast(ray, out distance))
			{
				return ray.GetPoint(distance);
			}
			return Vector3.zero;
		}
	}
}
