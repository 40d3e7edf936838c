// Stand-in for the Adjust attribution SDK for Unity (namespace com.adjust.sdk): records what is
// called and does nothing else (nothing is sent anywhere).
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox,
		Production
	}

	public class AdjustEvent
	{
		internal readonly string eventToken;
		internal double? revenue;
		internal string currency;

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}

		public void setRevenue(double amount, string currency)
		{
			revenue = amount;
			this.currency = currency;
		}
	}

	/// <summary>The SDK's component: started in Awake with the token and environment set on it.</summary>
	public class Adjust : MonoBehaviour
	{
		/// <summary>The calls made, in order, e.g. "start TOKEN Sandbox" or "trackEvent TOKEN 4.99 USD".</summary>
		public static readonly List<string> Calls = new List<string>();

		public string appToken;
		public AdjustEnvironment environment;

		protected virtual void Awake()
		{
			Calls.Add("start " + appToken + " " + environment);
		}

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			Calls.Add("trackEvent " + adjustEvent.eventToken + (adjustEvent.revenue.HasValue ? " " + adjustEvent.revenue + " " + adjustEvent.currency : ""));
		}
	}
}
