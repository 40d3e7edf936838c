using mastermind.hol.main;
using UnityEngine;

namespace Assets.scripts.mastermind.UI
{
	/// <summary>
	/// Plays the tap sound of its button; the sound can be changed at run time, e.g. when a cell
	/// starts to add enhance materials.
	/// </summary>
	public class MMButton : MonoBehaviour
	{
		[SerializeField]
		public ButtonTapSfxType SoundEffect = ButtonTapSfxType.ButtonTap;

		// NGUI sends OnClick to every component of the tapped object.
		void OnClick()
		{
			SfxManager.Play(SoundEffect);
		}
	}
}
