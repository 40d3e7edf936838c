/*
 * On Start, installs the Helpshift SDK and tags the user with the device identifier; ShowSupport
 * opens its FAQ screen.
 */
using UnityEngine;
using Helpshift;

namespace Assets.scripts.mastermind.hol.util
{
	public class MMHelpshift : MonoBehaviour
	{
		protected void Start()
		{
			var hs = HelpshiftSdk.getInstance ();
			hs.install("HELPSHIFT_API_KEY",
				"support-desk.example",
				"HELPSHIFT_APP_ID");
			hs.setUserIdentifier(global::mastermind.core.util.MMDeviceIdentifier.DeviceIdentifier);
		}

		public static void ShowSupport()
		{
			HelpshiftSdk.getInstance().showFAQs();
		}
	}
}
