/*
 * Row view for one integer setting. Populate shows the raw key as label text and sets the stepper.
 * Awake hooks stepper changes to SteppedSignal.
 */
using Assets.scripts.mastermind.UI;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.settings
{
	public class SettingsIntView : MonoBehaviour
	{
		[SerializeField] public UILabel Label;
		[SerializeField] public UINumericStepper Stepper;

		internal Signal<SettingsIntView> SteppedSignal = new Signal<SettingsIntView>();

		public string Key { get; set; }

		protected void Awake()
		{
			Stepper.OnValueChanged.AddListener(OnStepped);
		}

		public void Populate(string key, int value)
		{
			Key = key;
			Label.text = key;
			Stepper.Value = value;
		}

		/// <summary>
		/// The value argument is ignored; listeners read it back through the view's Stepper.
		/// </summary>
		public void OnStepped(UINumericStepper stepper, int value)
		{
			SteppedSignal.Dispatch(this);
		}
	}
}
