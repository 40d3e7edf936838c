/*
 * Places and turns a battle character's transform. The first TargetPosition and the first
 * RotateTowards after creation or Reset snap the transform at once. Later rotations are only
 * stored, and Update turns toward them step by step until within 2 degrees. The view also
 * registers itself with the Strange context by hand, so OnEnable and UnregisterFromContext must
 * stay paired.
 */
using mastermind.core.util;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.battle.view
{
    public class BattleCharacterView : View
    {
        public IHolBattleCharacter HolBattleCharacter;

        private bool isRotating;
        private float rotateSpeed;
        private Vector3 targetPosition;
        private bool targetPositionInitialized;
        private Quaternion targetRotation;
        private bool targetRotationInitialized;

        public BattleCharacterView()
        {
            // Lets the view exist without a context; registration happens by hand in OnEnable.
            requiresContext = false;
        }

        // Strange lifecycle.
        private void OnEnable()
        {
            // Registers only once: registeredWithContext stays true until UnregisterFromContext
            // clears it, so a later enable can register again.
            if (autoRegisterWithContext && !registeredWithContext)
                bubbleToContext(this, true, false);
        }

        public void UnregisterFromContext()
        {
            bubbleToContext(this, false, false);
            registeredWithContext = false;
        }

        public Vector3 TargetPosition
        {
            get { return targetPosition; }
            set
            {
                targetPosition = value;
                // Only the first value moves the transform; later values are only stored for other
                // code to read.
                if (!targetPositionInitialized && transform != null)
                {
                    transform.position = value;
                    targetPositionInitialized = true;
                }
            }
        }

        public void RotateTowards(Vector3 target, float speed = 0.9f)
        {
            if (transform == null) return;
            var groundedTarget = MMVector3.GroundedPosition(target);
            var source = MMVector3.GroundedPosition(transform.position);
            // A new rotation is only computed when the target differs from the current position,
            // so a look direction of zero is avoided and the previous targetRotation is kept.
            if (groundedTarget != transform.position)
            {
                targetRotation = Quaternion.LookRotation(groundedTarget - source);
            }

            // The first call snaps. Each later call starts the eased turn that Update runs.
            if (!targetRotationInitialized)
            {
                transform.rotation = targetRotation;
                targetRotationInitialized = true;
            }
            else
            {
                rotateSpeed = speed;
                isRotating = true;
            }
        }

        protected override void Update()
        {
            base.Update();
            if (isRotating && transform != null)
            {
                // Turns by at most rotateSpeed degrees per frame; the default 0.9 at 60 frames per
                // second is about 54 degrees per second.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotateSpeed);
                if (Quaternion.Angle(transform.rotation, targetRotation) < 2.0f)
                    isRotating = false;
            }
        }

        /// <summary>
        /// Clears both flags, so the next position and rotation snap instead of easing, as on a
        /// fresh character.
        /// </summary>
        public void Reset()
        {
            isRotating = false;
            targetRotationInitialized = false;
            targetPositionInitialized = false;
        }
    }
}
