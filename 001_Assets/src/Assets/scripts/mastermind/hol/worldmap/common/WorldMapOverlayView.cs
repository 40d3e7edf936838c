/*
 * Anchors a map overlay to a point on the world map and keeps it on screen. Subclasses supply
 * MapPosition and optionally NodeBounds. Initalize must supply the map and UI cameras before
 * PositionOverlay or the zoom check in Update can do anything. PositionOverlay projects the map
 * point through the map camera's viewport into UI world space, picks the first of eight placements
 * around it that stays inside the screen margins, and turns the Arrow toward the point. While the
 * overlay is shown, a press or drag over the close button, or any change in map camera zoom,
 * dispatches CloseOverlaySignal for a listener to act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using strange.extensions.signal.impl;
using mastermind.gamedata.util;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public abstract class WorldMapOverlayView : strange.extensions.mediation.impl.View, IOverlay
	{
		private const float DEFAULT_ZOOM = 150.0f;

		[UnityEngine.SerializeField]
		public UIEventTrigger OverlayCloseButton;
		[UnityEngine.SerializeField]
		public UIWidget Arrow;

		private UnityEngine.Camera _mapCamera;
		private UnityEngine.Camera _uiCamera;
		/// <summary>
		/// Show sets this and Hide clears it. Hide runs its callback only while this is true, and
		/// Update closes on zoom only while it is true.
		/// </summary>
		private bool _isShowing;
		/// <summary>
		/// Holds the map camera's orthographic size from the last OnEnable or Update, and is
		/// compared each frame to detect a zoom change.
		/// </summary>
		private float _lastZoom;

		protected abstract MMVector3 MapPosition { get; }
		protected virtual UnityEngine.Rect NodeBounds { get { return new UnityEngine.Rect(); } }

		/// <summary>
		/// Dispatched from the close button and from a zoom change while showing; nothing in this
		/// class hides the overlay in response.
		/// </summary>
		internal Signal CloseOverlaySignal = new Signal();

		protected WorldMapOverlayView()
		{
		}

		public void Initalize(UnityEngine.Camera mapCamera, UnityEngine.Camera uiCamera)
		{
			_mapCamera = mapCamera;
			_uiCamera = uiCamera;
		}

		/// <summary>
		/// Requires Initalize to have run, since _mapCamera and _uiCamera are dereferenced without
		/// a check.
		/// </summary>
		protected void PositionOverlay()
		{
			var node = MapPosition.ToVector3();
			var viewportCoordinate = _mapCamera.WorldToViewportPoint(node);
			var uiCoordinate = _uiCamera.ViewportToWorldPoint(viewportCoordinate);
			uiCoordinate.z = 0.0f;

			transform.position = uiCoordinate; // set overlay world position to the node map position converted to UI world coordinates
			var creationPosition = new UnityEngine.Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z); // retain creation position

			var widget = GetComponent<UIWidget>();
			// Without an NGUI root there is no unit ratio, so the overlay stays centred on the
			// node with no edge avoidance and the arrow is left untouched.
			if (widget.root == null)
			{
				return;
			}

			// Example: an activeHeight of 720 on a 1440-pixel-high screen gives 0.5, so a
			// 2560-wide screen measures 1280 root units across.
			var ratio = (float)widget.root.activeHeight / (float)(UnityEngine.Screen.height); // ratio of NGUI root units to real screen size

			var screenWidth = UnityEngine.Mathf.Ceil(UnityEngine.Screen.width * ratio);
			var screenHeight = UnityEngine.Mathf.Ceil(UnityEngine.Screen.height * ratio);
			var width = widget.width * transform.localScale.x;
			var height = widget.height * transform.localScale.y;

			var border = 5.0f;
			var topBorder = 60.0f;
			var bottomBorder = 140.0f;

			var arrowRadius = Arrow != null ? 20.0f : 0.0f;
			var arrowMargin = 10.0f;
			var arrowDiagMargin = -12.0f;

			// Each test returns true when a candidate centre would push the overlay past an edge;
			// e.g. with screenWidth 1280, width 300 and border 5, x above 487.5 is rejected.
			// bottomBorder is captured by reference, so lowering it later loosens the fourth test.
			var tests = new List<Func<UnityEngine.Vector3, bool>>
			{
				testPosition => testPosition.x > (screenWidth - width - border) * .5f,
				testPosition => testPosition.x < -1 * (screenWidth - width - border) * .5f,
				testPosition => testPosition.y > (screenHeight - height) * .5f - topBorder,
				testPosition => testPosition.y < -1 * ((screenHeight - height) * .5f - bottomBorder)
			};

			// At the default size of 150 the multiplier is 1; zooming out to 300 halves it, so the
			// gap kept clear for NodeBounds shrinks along with the node on screen. The default
			// NodeBounds is an empty Rect, which gives no extra gap.
			var zoomMultiplier = DEFAULT_ZOOM / _mapCamera.orthographicSize;
			var newPositionTop = creationPosition.y + arrowRadius + height * .5f + NodeBounds.height * zoomMultiplier;
			var newPositionBottom = creationPosition.y - arrowRadius - height * .5f - NodeBounds.height * zoomMultiplier;
			var newPositionLeft = creationPosition.x - arrowRadius - width * .5f - NodeBounds.width * zoomMultiplier;
			var newPositionRight = creationPosition.x + arrowRadius + width * .5f + NodeBounds.width * zoomMultiplier;

			// Candidates are listed in order of preference: above, below, left, right, then the
			// four diagonals. Each pairs an overlay local position with an arrow local offset in
			// unscaled widget units and an arrow z rotation in degrees.
			var positions = new TripList<UnityEngine.Vector3, UnityEngine.Vector3, float>
			{
				{ new UnityEngine.Vector3(creationPosition.x, newPositionTop, creationPosition.z),
					new UnityEngine.Vector3(0, -widget.height * .5f - arrowMargin, creationPosition.z), 180 },
					{ new UnityEngine.Vector3(creationPosition.x, newPositionBottom, creationPosition.z),
						new UnityEngine.Vector3(0, widget.height * .5f + arrowMargin, creationPosition.z), 0 },
						{ new UnityEngine.Vector3(newPositionLeft, creationPosition.y, creationPosition.z),
							new UnityEngine.Vector3(widget.width * .5f + arrowMargin, 0, creationPosition.z), -90 },
							{ new UnityEngine.Vector3(newPositionRight, creationPosition.y, creationPosition.z),
								new UnityEngine.Vector3(-widget.width * .5f - arrowMargin, 0, creationPosition.z), 90 },
								{ new UnityEngine.Vector3(newPositionLeft + arrowRadius, newPositionTop - arrowRadius, creationPosition.z),
									new UnityEngine.Vector3(widget.width * .5f + arrowDiagMargin, -widget.height * .5f - arrowDiagMargin, creationPosition.z), -135 },
									{ new UnityEngine.Vector3(newPositionRight - arrowRadius, newPositionTop - arrowRadius, creationPosition.z),
										new UnityEngine.Vector3(-widget.width * .5f - arrowDiagMargin, -widget.height * .5f - arrowDiagMargin, creationPosition.z), 135 },
										{ new UnityEngine.Vector3(newPositionLeft + arrowRadius, newPositionBottom + arrowRadius, creationPosition.z),
											new UnityEngine.Vector3(widget.width * .5f + arrowDiagMargin, widget.height * .5f + arrowDiagMargin, creationPosition.z), -45 },
											{ new UnityEngine.Vector3(newPositionRight - arrowRadius, newPositionBottom + arrowRadius, creationPosition.z),
												new UnityEngine.Vector3(-widget.width * .5f - arrowDiagMargin, widget.height * .5f + arrowDiagMargin, creationPosition.z), 45 },
			};

			Func<Triple<UnityEngine.Vector3, UnityEngine.Vector3, float>> getTriple = () =>
			{
				foreach (Triple<UnityEngine.Vector3, UnityEngine.Vector3, float> trip in positions)
				{
					if (tests.All(testOb => !testOb(trip.Item1)))
					{
						// success
						return trip;
					}
				}
				return new Triple<UnityEngine.Vector3, UnityEngine.Vector3, float>();
			};

			var set = getTriple();
			if (set.IsEmpty())
			{
				// Second pass: shrink the bottom margin from 140 to the 5-unit side border and
				// retry all eight candidates.
				bottomBorder = border;
				set = getTriple();
			}
			if (!set.IsEmpty())
			{
				transform.localPosition = set.Item1;
				if (Arrow != null)
				{
					Arrow.gameObject.SetActive(true);
					Arrow.transform.localPosition = set.Item2;
					Arrow.transform.localEulerAngles = new UnityEngine.Vector3(0, 0, set.Item3);
				}
			}
			else
			{
				// If nothing fits even with the smaller margin, the overlay keeps its spot on the
				// node and the arrow is hidden.
				if (Arrow != null)
				{
					Arrow.gameObject.SetActive(false);
				}
			}
		}

		public void Show()
		{
			_isShowing = true;
			if (OverlayCloseButton != null)
			{
				OverlayCloseButton.gameObject.SetActive(true);
			}
		}

		public void Hide(Action callback)
		{
			if (_isShowing)
			{
				if (OverlayCloseButton != null)
				{
					OverlayCloseButton.gameObject.SetActive(false);
				}
				callback();
				_isShowing = false;
			}
		}

		/// <summary>
		/// Resyncs the stored zoom so that a zoom change made while disabled does not close the
		/// overlay on the next Update.
		/// </summary>
		protected void OnEnable()
		{
			if (_mapCamera != null)
			{
				_lastZoom = _mapCamera.orthographicSize;
			}
		}

		protected override void Update()
		{
			base.Update();
			if (_mapCamera != null)
			{
				if (_isShowing && !MathUtil.NearlyEqualf(_lastZoom, _mapCamera.orthographicSize)) // camera zoom level changed
				{
					CloseOverlaySignal.Dispatch();
				}
				_lastZoom = _mapCamera.orthographicSize;
			}
		}

		protected override void Start()
		{
			base.Start();
			if (OverlayCloseButton != null)
			{
				EventDelegate.Add(OverlayCloseButton.onPress, new EventDelegate.Callback(OnOverlayClose));
				EventDelegate.Add(OverlayCloseButton.onDragOver, new EventDelegate.Callback(OnOverlayClose));
			}
		}

		protected override void OnDestroy()
		{
			if (OverlayCloseButton != null)
			{
				EventDelegate.Remove(OverlayCloseButton.onPress, new EventDelegate.Callback(OnOverlayClose));
				EventDelegate.Remove(OverlayCloseButton.onDragOver, new EventDelegate.Callback(OnOverlayClose));
			}
			base.OnDestroy();
		}

		private void OnOverlayClose()
		{
			CloseOverlaySignal.Dispatch();
		}
	}
}
