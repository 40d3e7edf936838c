// Stand-in for the Facebook SDK for Unity (6.x, global namespace `FB`): records what is called and
// does nothing else. Init completes at once (there is nothing to reach).
using System;
using System.Collections.Generic;

public static class FB
{
	/// <summary>The calls made, in order, e.g. "AppEvents.LogPurchase 4.99 USD".</summary>
	public static readonly List<string> Calls = new List<string>();

	public static void Init(Action onInitComplete)
	{
		Calls.Add("Init");
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void ActivateApp()
	{
		Calls.Add("ActivateApp");
	}

	public static class AppEvents
	{
		public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Calls.Add("AppEvents.LogEvent " + logEvent + " " + valueToSum + " " + Describe(parameters));
		}

		public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
		{
			Calls.Add("AppEvents.LogPurchase " + logPurchase + " " + currency + " " + Describe(parameters));
		}

		private static string Describe(Dictionary<string, object> parameters)
		{
			return parameters == null ? "" : string.Join(",", parameters.Keys);
		}
	}
}
