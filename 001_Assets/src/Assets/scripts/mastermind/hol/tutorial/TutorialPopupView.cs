/*
 * Places and fills the tutorial text box for a step. It picks a screen edge from the step's
 * anchor, adds the configured text offset, sets the label key, and hides the box when the step has
 * no text.
 */
namespace Assets.scripts.mastermind.hol.tutorial
{
    using Assets.scripts.mastermind.hol.tutorial.steps;
    using global::mastermind.hol.gamedata.models.tutorial;
    using UnityEngine;

    public class TutorialPopupView : MonoBehaviour
    {
		[SerializeField]
		public UILabel Label;
		[SerializeField]
		public UISprite BoxSprite;

        public void PopulateTutorialStep(ITutorialStep step)
        {
			TutorialTextBoxAnchor anchor = step.Tutorial.TextBoxAnchor;
            Vector3 position = Vector2.zero;
            // Screen and sprite sizes are integers, so the halves truncate. With a 1024-wide
            // screen and a 400-wide box, Left gives -512 + 200 = -312. Any anchor without a case
            // keeps the box at the centre.
            switch(anchor)
            {
            case TutorialTextBoxAnchor.Left:
                position = new Vector3(-Screen.width / 2 + this.BoxSprite.width / 2, 0);
                break;
            case TutorialTextBoxAnchor.Right:
                position = new Vector3(Screen.width / 2 - this.BoxSprite.width / 2, 0);
                break;
            case TutorialTextBoxAnchor.Top:
                position = new Vector3(0, Screen.height / 2 - this.BoxSprite.height / 2);
                break;
            case TutorialTextBoxAnchor.Bottom:
                position = new Vector3(0, -Screen.height / 2 + this.BoxSprite.height / 2);
                break;
            }
            this.transform.localPosition = position + new Vector3(step.Tutorial.TextOffset.x, -step.Tutorial.TextOffset.y);

			this.Label.SetKey(step.Tutorial.Text);
			this.gameObject.SetActive(!string.IsNullOrEmpty(step.Tutorial.Text));
        }
    }
}
