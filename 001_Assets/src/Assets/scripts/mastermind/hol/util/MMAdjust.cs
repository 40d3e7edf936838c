/*
 * Connects the game to the Adjust SDK: a subclass fills the app token and environment from build
 * configuration before SDK startup, and a tracker sends level and purchase events.
 */
using System;
using com.adjust.sdk;
using Assets.scripts.mastermind.hol.iap.models;
using UnityEngine;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.build;
using mastermind.hol.gamedata.util;

namespace Assets.scripts.mastermind.hol.util
{
	public class MMAdjust : Adjust
	{
		protected override void Awake()
		{
			appToken = MMBuildConfig.ValueForKey(MMBuildConfig.AdjustToken);
			environment = (AdjustEnvironment) HolEnumConverter.EnumForValue(typeof(AdjustEnvironment), MMBuildConfig.ValueForKey(MMBuildConfig.AdjustEnv));

			base.Awake();
		}


	}

	public class MMAdjustEvent
	{
		public const string LEVEL = "ADJUST_LEVEL_EVENT_TOKEN";

		public const string PURCHASE = "ADJUST_PURCHASE_EVENT_TOKEN";
	}

	public class MMAdjustTracker : ITracker
	{

		public void TrackLevel(int levelAchieved)
		{
			AdjustEvent adjEvent = new AdjustEvent(MMAdjustEvent.LEVEL);

			Adjust.trackEvent(adjEvent);
		}

		public void TrackPurchase(IIapProduct iapProduct)
		{
			float revenue = 0;
			// If the price string fails to parse, the error is logged and the purchase is still
			// sent with revenue 0.
			try
			{
				revenue = float.Parse(iapProduct.PriceAmount);
			}catch(Exception e)
			{
				Logger.ErrorServer("Error parsing price to float: {0}, {1}", iapProduct.PriceAmount, e);
			}

			AdjustEvent adjEvent = new AdjustEvent(MMAdjustEvent.PURCHASE);

			adjEvent.setRevenue(revenue, iapProduct.CurrencyCode);

			Adjust.trackEvent(adjEvent);
		}
	}
}
