using UnityEngine;

namespace Assets.scripts.mastermind.UI
{
	/// <summary>
	/// Names the text style (font, colour) of the label it sits on; the styles themselves are art
	/// applied by the renderer.
	/// </summary>
	public class MMStyledComponent : MonoBehaviour
	{
		[SerializeField]
		private string _labelStyle;

		public string LabelStyle
		{
			get { return _labelStyle; }
			set { _labelStyle = value; }
		}
	}
}
