/*
 * Row view pairing a plain key label with a button. Populate sets the label text, passes the
 * caption to ButtonLabel.SetKey and adds the callback to the button's onClick list.
 */
using UnityEngine;

namespace mastermind.hol.settings
{
	public class SettingsButtonView : MonoBehaviour
	{
		[SerializeField] public UILabel KeyLabel;
		[SerializeField] public UIButton Button;
		[SerializeField] public UILabel ButtonLabel;

		public string Key { get; set; }

		public void Populate(string key, EventDelegate.Callback callback)
		{
			Populate(key, key, callback);
		}

		public void Populate(string key, string buttonDisplayName, EventDelegate.Callback callback)
		{
			Key = key;
			KeyLabel.text = key;
			ButtonLabel.SetKey(buttonDisplayName);
			EventDelegate.Add(Button.onClick, callback);
		}
	}
}
