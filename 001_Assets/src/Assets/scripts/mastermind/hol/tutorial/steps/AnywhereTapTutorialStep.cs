/*
 * Tutorial step that pauses the battle and completes on the next tap anywhere on the UI camera.
 * CleanUpTutorialStep removes the click handler that WaitForCompletion subscribed, and it does so
 * before completion is scheduled, so a second tap cannot complete the step twice.
 */
namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    using System;
    using System.Collections;
    using global::mastermind.gamedata.util;
    using global::mastermind.hol.gamedata.models.tutorial;
    using UnityEngine;

    public class AnywhereTapTutorialStep : BattleTutorialStep
    {
        public AnywhereTapTutorialStep(IStaticTutorial tutorial)
            : base(tutorial)
        {
        }

        public override void WaitForCompletion(Action<IStaticTutorial, TutorialStepStatus> callback)
        {
            base.WaitForCompletion(callback);

            UICamera.onClick += this.OnScreenTapped;
        }

        public override Vector3 TargetWorldPosition
        {
            get { return Vector3.zero; }
        }

        public override bool TargetGameObjectFound
        {
            get
            {
                // if there is a taraget, it needs to be present
                // if there is no target, let it pass true
                return string.IsNullOrEmpty(this._tutorial.TargetGameobjectName) ? true : base.TargetGameObjectFound;
            }
        }

        protected virtual void OnScreenTapped(GameObject go)
        {
            this.CleanUpTutorialStep();

            ThreadHelper.Instance.StartCoroutine(this.DelayCompleteStep());
        }

        private IEnumerator DelayCompleteStep()
        {
            // Yielding 0 waits one frame. Completion and the battle unpause therefore run after
            // the click dispatch that called OnScreenTapped has returned.
            yield return 0;
            this.CompleteStep(TutorialStepStatus.Success);
        }

        protected override void CleanUpTutorialStep()
        {
            // The handler is unsubscribed before the base cleanup, so it is gone whichever path
            // ends the step.
            UICamera.onClick -= this.OnScreenTapped;

            base.CleanUpTutorialStep();
        }
    }
}
