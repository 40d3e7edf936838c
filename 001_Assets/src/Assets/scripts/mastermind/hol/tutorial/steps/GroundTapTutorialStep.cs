/*
 * Tutorial step that completes when the ground is tapped near a tagged target. The step's target
 * name is used as a Unity tag. A tap counts when it lands within 2 world units of the target plus
 * the configured offset. Subclasses can override TutorialTargetTapped to delay completion.
 */
namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    using System;
    using global::mastermind.core.util;
    using global::mastermind.hol.battlesim.model;
    using global::mastermind.hol.gamedata.models.tutorial;
    using UnityEngine;

    public class GroundTapTutorialStep : BattleTutorialStep
    {
        public GroundTapTutorialStep(IStaticTutorial tutorial)
            : base(tutorial)
        {
        }

        public override bool TargetGameObjectFound
        {
            get
            {
                try
                {
                    // FindWithTag throws for a tag that is not defined. The exception is
                    // swallowed, and the field keeps whatever it held before.
                    this._targetGameObject = GameObject.FindWithTag(this._tutorial.TargetGameobjectName);
                }
                catch (Exception) { }
                return this._targetGameObject != null;
            }
        }

        public override Vector3 TargetWorldPosition
        {
            get
			{
                var viewPos = NGUITools.FindCameraForLayer(this._targetGameObject.layer).WorldToViewportPoint(this._targetGameObject.transform.position + this._tutorial.TargetOffset.ToVector3());
                var worldPos = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Tutorial UI")).ViewportToWorldPoint(viewPos);
                return worldPos;
            }
        }

        public override void WaitForCompletion(Action<IStaticTutorial, TutorialStepStatus> callback)
        {
            base.WaitForCompletion(callback);

            BattleProxy.Instance.OnGroundTapped += this.OnGroundTapped;
        }

        private bool OnGroundTapped(MMVector3 position, IBattleCharacter character)
        {
            var t = this._targetGameObject.transform.position + this._tutorial.TargetOffset.ToVector3();
            var p = position.ToVector3();
            // Distance is measured in world units and includes height. A target at (0,0,0) with an
            // offset of (1,0,0) accepts a tap at (2,0,0.5), which is about 1.12 away.
            if (Vector3.Distance(t, p) < 2.0f)
            {
                // The handler is unhooked before handing on, so later taps are ignored. Returning
                // true marks the tap as matched to the caller.
                BattleProxy.Instance.OnGroundTapped -= this.OnGroundTapped;
                this.TutorialTargetTapped(position, character);
                return true;
            }
            return false;
        }

        protected override void CleanUpTutorialStep()
        {
            BattleProxy.Instance.OnGroundTapped -= this.OnGroundTapped;
            base.CleanUpTutorialStep();
        }

        protected virtual void TutorialTargetTapped(MMVector3 position, IBattleCharacter character)
        {
            this.CompleteStep();
        }
    }
}
