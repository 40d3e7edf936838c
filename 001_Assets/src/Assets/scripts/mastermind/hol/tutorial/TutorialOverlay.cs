/*
 * Forwards one tutorial step to the text box, the pointing arrow and the radial spotlight so that
 * all three redraw for it. The skip button is only held here as a reference.
 */
namespace Assets.scripts.mastermind.hol.tutorial
{
    using Assets.scripts.mastermind.hol.tutorial.steps;
    using UnityEngine;

    public class TutorialOverlay : MonoBehaviour
    {
		[SerializeField]
		public TutorialPopupView PopupView;
		[SerializeField]
		public TutorialArrowView ArrowView;
		[SerializeField]
		public TutorialRadialOverlay RadialOverlay;
		[SerializeField]
		public UIButton SkipTutorialButton;

        public void ShowTutorialStep(ITutorialStep step)
        {
			this.PopupView.PopulateTutorialStep(step);
			this.ArrowView.PopulateTutorialStep(step);
			this.RadialOverlay.PopulateTutorialStep(step);
        }
    }
}
