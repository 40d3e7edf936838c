// Stand-in for the Helpshift help-desk SDK (Helpshift.HelpshiftSdk): records what is called and
// does nothing else (no help desk is shown).
using System.Collections.Generic;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		private static HelpshiftSdk _instance;

		/// <summary>The calls made, in order, e.g. "setUserIdentifier id".</summary>
		public static readonly List<string> Calls = new List<string>();

		public static HelpshiftSdk getInstance()
		{
			if (_instance == null)
			{
				_instance = new HelpshiftSdk();
			}
			return _instance;
		}

		public void install(string apiKey, string domainName, string appId)
		{
			Calls.Add("install " + domainName + " " + appId);
		}

		public void setUserIdentifier(string identifier)
		{
			Calls.Add("setUserIdentifier " + identifier);
		}

		public void showFAQs()
		{
			Calls.Add("showFAQs");
		}
	}
}
