/*
 * Turns a single finished touch into a list of tapped objects under the battle camera and
 * dispatches it as a signal. Each frame, Update watches for exactly one touch ending. The tap is
 * cast as a ray through the view's camera against the ground layer, and as a sphere of tap radius
 * against all other layers; hits are skipped while the UI camera reports a hit at that spot. Hits
 * are sorted so that the character capsule tapped nearest its centre comes first.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.property;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.battle.view
{
    public class BattleCameraMediator : Mediator
    {
        private float _touchTimer;
        private Vector3 _dragStartPosition;

        /// <summary>
        /// One empty touch-id list per GestureState value, created in Start.
        /// </summary>
        private readonly Dictionary<GestureState, List<int>> _gestureTouchDict = new Dictionary<GestureState, List<int>>();

        [Inject]
        public BattleCameraView View { get; set; }

        [Inject]
        public TappedGameObjectsSignal TappedGameObjectsSignal { get; set; }

        #region MonoBehaviour Events
        private void Start()
        {
            // Enum.GetValues yields every declared value, including None, so the dictionary gets
            // four keys.
            var gestureStates = Enum.GetValues(typeof(GestureState));
            foreach (var state in gestureStates)
            {
                _gestureTouchDict.Add((GestureState) state, new List<int>());
            }
        }

        private void Update()
        {
            // Only single-finger taps count; a touch that ends while another finger is down
            // dispatches nothing.
            if (Input.touchCount == 1)
            {
                var touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Ended)
                {
                    DispatchTappedGameObjectsSignal(touch.position);
                }
            }
        }
        #endregion

        #region Private Methods
        private void DispatchTappedGameObjectsSignal(Vector2 touchPosition)
        {
            var tappedObjects = new List<Tuple<GameObject, Vector3>>();
            var ray = View.BattleCamera.ScreenPointToRay(touchPosition);
            // NameToLayer returns the layer index and the shift turns it into a one-bit mask; its
            // complement below selects every other layer.
            var groundLayer = (LayerMask)(1 << LayerMask.NameToLayer("Ground"));
            RaycastHit rayHit;
            // Ground is hit with a thin ray up to 500 units, and the stored point is the closest
            // point on the hit collider's bounds.
            if (Physics.Raycast(ray, out rayHit, 500f, groundLayer))
            {
                if (!UICamera.Raycast(touchPosition))
                {
                    tappedObjects.Add(new Tuple<GameObject, Vector3>(rayHit.collider.gameObject, rayHit.collider.ClosestPointOnBounds(rayHit.point)));
                }
            }

            // Non-ground objects use a sphere of TapRadiusYards, so a tap near a character still
            // catches it.
            var sphereCasts = Physics.SphereCastAll(ray, StaticGameProp.TapRadiusYards, 500f, ~groundLayer);
            for (var i = 0; i < sphereCasts.Length; ++i)
            {
                //check for UI collision.
                if (!UICamera.Raycast(touchPosition))
                {
                    var hitPoint = sphereCasts[i].point;
                    tappedObjects.Add(new Tuple<GameObject, Vector3>(sphereCasts[i].collider.gameObject, sphereCasts[i].collider.ClosestPointOnBounds(hitPoint)));
                }                
            }

            //sort by nearest and then z.
            tappedObjects.Sort((a, b) =>
            {
                // Entries with a capsule collider sort before those without. Two capsules compare
                // by the distance from the capsule's world centre to the hit point, divided by its
                // radius. For example, 0.3 away on radius 1.5 gives 0.2 and sorts ahead of 0.25
                // away on radius 0.5, which gives 0.5. Equal values fall back to ascending world
                // z.
                var capsuleCollider1 = a.Item1.GetComponent<CapsuleCollider>();
                var capsuleCollider2 = b.Item1.GetComponent<CapsuleCollider>();

                if (capsuleCollider1 == null && capsuleCollider2 == null)
                {
                    return 0;
                }

                if (capsuleCollider1 == null)
                {
                    return 1;
                }

                if (capsuleCollider2 == null)
                {
                    return -1;
                }

                var normalizedDistance1 = Vector3.Distance(capsuleCollider1.transform.TransformPoint(capsuleCollider1.center), a.Item2) / capsuleCollider1.radius;
                var normalizedDistance2 = Vector3.Distance(capsuleCollider2.transform.TransformPoint(capsuleCollider2.center), b.Item2) / capsuleCollider2.radius;

                if (normalizedDistance1 == normalizedDistance2)
                {
                    return capsuleCollider1.transform.position.z.CompareTo(capsuleCollider2.transform.position.z);
                }

                return normalizedDistance1.CompareTo(normalizedDistance2);
            });

            //dispatch signal
            TappedGameObjectsSignal.Dispatch(tappedObjects);
        }
        #endregion

        public enum MouseButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
            None = 3
        }

        /// <summary>
        /// Flags enum, so states combine; for example, Dragging | Pinching is 3.
        /// </summary>
        [Flags]
        public enum GestureState
        {
            None = 0,
            Dragging = 1 << 0,
            Pinching = 1 << 1,
            Twisting = 1 << 2
        }
    }
}
