/*
 * Tutorial step that waits for the player to press a UI button, or switch on a toggle, named by
 * the step. While it waits, input can be blocked by disabling every other enabled collider. The
 * disabled colliders are kept in a list so that CleanUpTutorialStep can re-enable them and detach
 * the button or toggle handlers. The target position is the object's screen position plus the
 * configured offset, mapped onto the tutorial UI camera.
 */
namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    using System;
    using System.Collections.Generic;
    using global::mastermind.hol.gamedata.models.tutorial;
    using UnityEngine;

    public class ButtonTapTutorialStep : BattleTutorialStep
    {
        private UIButton _button;
        private UIToggle _toggle;
        private List<Collider> _toggledColliders;

        public ButtonTapTutorialStep(IStaticTutorial tutorial)
            : base(tutorial)
        {
        }

        public override Vector3 TargetWorldPosition
        {
            get
            {
                var screenPos = NGUITools.FindCameraForLayer(this._targetGameObject.layer).WorldToScreenPoint(this._targetGameObject.transform.position);
				// Negating y makes a positive offset move the point down on screen: an offset of
				// (10, 20) shifts it 10 pixels right and 20 pixels down.
				screenPos += new Vector3(this._tutorial.TargetOffset.x, -this._tutorial.TargetOffset.y);
                var worldPos = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Tutorial UI")).ScreenToWorldPoint(screenPos);
                return worldPos;
            }
        }

        public override void WaitForCompletion(Action<IStaticTutorial, TutorialStepStatus> callback)
        {
            base.WaitForCompletion(callback);

            this._button = this._targetGameObject.GetComponent<UIButton>();
            this._toggle = this._targetGameObject.GetComponent<UIToggle>();
            
            if (this._tutorial.BlockInput)
            {
                this._toggledColliders = new List<Collider>();
                var colliders = UnityEngine.Object.FindObjectsOfType<Collider>();
                foreach (var c in colliders)
                {
					// Colliders are matched by name only, so the skip button and any collider that
					// shares the target's name stay usable.
					if (c.name == SkipTutorialButtonName)
					{
						continue;
					}
					else if (c.enabled && c.name != this._tutorial.TargetGameobjectName)
                    {
                        c.enabled = false;
                        this._toggledColliders.Add(c);
                    }
                }
            }

            // A toggle takes precedence over a button on the same object, and every disabled
            // toggle in the same group is re-enabled as well.
            if (this._toggle != null)
            {
                this._toggle.enabled = true;
                EventDelegate.Add(this._toggle.onChange, this.OnToggleChange);

                var toggles = UnityEngine.Object.FindObjectsOfType<UIToggle>();
                foreach (var t in toggles)
                {
                    if (!t.enabled && t.group == this._toggle.group)
                    {
                        t.enabled = true;
                    }
                }
            }
            else
            {
                this._button.enabled = true;
                EventDelegate.Add(this._button.onClick, this.OnButtonTap);
            }
        }

        private void OnToggleChange()
        {
            // Only switching the toggle on completes the step. If the object also carries a
            // UIButton, its onClick delegates are executed before the step completes.
            if (this._toggle.value)
            {
                if (this._button != null)
                {
                    EventDelegate.Execute(this._button.onClick);
                }

                EventDelegate.Remove(this._toggle.onChange, this.OnToggleChange);
                this.CompleteStep(TutorialStepStatus.Success);
            }
        }

        private void OnButtonTap()
        {
            // The handler is unhooked first so that a repeat click cannot complete the step again.
            EventDelegate.Remove(this._button.onClick, this.OnButtonTap);
            this.CompleteStep(TutorialStepStatus.Success);
        }

        protected override void CleanUpTutorialStep()
        {
            if (this._toggledColliders != null)
            {
                foreach (var c in this._toggledColliders)
                {
                    // Colliders destroyed while the step was active compare equal to null and are
                    // skipped.
                    if (c != null)
                    {
                        c.enabled = true;
                    }
                }

                this._toggledColliders.Clear();
            }

            if (this._toggle != null)
            {
                EventDelegate.Remove(this._toggle.onChange, this.OnToggleChange);
            }

            if (this._button != null)
            {
                EventDelegate.Remove(this._button.onClick, this.OnButtonTap);
            }

            base.CleanUpTutorialStep();
        }
    }
}
