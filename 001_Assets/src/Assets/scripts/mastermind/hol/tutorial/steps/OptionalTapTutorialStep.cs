/*
 * Anywhere-tap step whose result depends on what was tapped. The target is the configured name, or
 * the constructor's fallback when no name is configured. Tapping it completes with Success, and
 * any other tap completes with Hide.
 */
namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    using global::mastermind.hol.gamedata.models.tutorial;
    using UnityEngine;

    public class OptionalTapTutorialStep : AnywhereTapTutorialStep
    {
        private string _targetGameobjectName;

        public OptionalTapTutorialStep(IStaticTutorial tutorial, string targetGameobjectName)
            : base(tutorial)
        {
            this._targetGameobjectName = !string.IsNullOrEmpty(this._tutorial.TargetGameobjectName) ? this._tutorial.TargetGameobjectName : targetGameobjectName;
        }

        public override Vector3 TargetWorldPosition
        {
            get
            {
                var screenPos = NGUITools.FindCameraForLayer(this._targetGameObject.layer).WorldToScreenPoint(this._targetGameObject.transform.position);
				// As in the button step, y is negated so that a positive offset moves the point
				// down on screen.
				screenPos += new Vector3(this._tutorial.TargetOffset.x, -this._tutorial.TargetOffset.y);
                var worldPos = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Tutorial UI")).ScreenToWorldPoint(screenPos);
                return worldPos;
            }
        }

        protected override void OnScreenTapped(GameObject go)
        {
            // Unlike the base handler, this one unsubscribes directly and completes in the same
            // frame instead of deferring by one.
            UICamera.onClick -= this.OnScreenTapped;

            if (go.name == this._targetGameobjectName)
            {
                this.CompleteStep();
            }
            else
            {
                this.CompleteStep(TutorialStepStatus.Hide);
            }
        }
    }
}
