/*
 * Row view for one boolean setting. Populate stores the key, passes displayName to Label.SetKey
 * and sets the toggle. OnToggle dispatches ToggledSignal with this view, so listeners read Key and
 * Toggle.value from it.
 */
using mastermind.hol.common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.settings
{
	public class SettingsBoolView : MonoBehaviour
	{
		[SerializeField] public UILabel Label;
		[SerializeField] public UIToggle Toggle;

		internal Signal<SettingsBoolView> ToggledSignal = new Signal<SettingsBoolView>();

		public string Key { get; set; }

		public void Populate(string key, bool value)
		{
			Populate(key, key, value);
		}

		public void Populate(string displayName, string key, bool value)
		{
			Key = key;
			Label.SetKey(displayName);
			Toggle.value = value;
		}

		public void OnToggle()
		{
			ToggledSignal.Dispatch(this);
		}
	}
}
