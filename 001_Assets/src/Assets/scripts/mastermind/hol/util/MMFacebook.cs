using UnityEngine;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.iap.models;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.util
{
	public class MMFacebook : MonoBehaviour
	{
		protected void Start()
		{
			FB.Init(OnInitComplete);
		}

		/// <summary>
		/// Installs are only reported after the SDK has finished initialising.
		/// </summary>
		void OnInitComplete()
		{
			FB.ActivateApp();
		}
	}

	/// <summary>
	/// facebook tracker, for tracking level and purchases
	/// </summary>
	public class MMFacebookTracker : ITracker
	{

		/// <summary>
		/// Track the specified levelAchieved.
		/// </summary>
		/// <param name="levelAchieved">Level.</param>
		public void TrackLevel(int levelAchieved)
		{
			// The user metadata keys are added after fb_level; a duplicate key makes
			// Dictionary.Add throw.
			var dict = new Dictionary<string, object>{ {"fb_level", levelAchieved} };
			foreach (var userInfo in UserMetadata.UserInfo())
			{
				dict.Add(userInfo.Key, userInfo.Value());
			}

			FB.AppEvents.LogEvent("fb_mobile_level_achieved", null, dict);
		}

		/// <summary>
		/// Track the purchase of the specified product.
		/// </summary>
		/// <param name="iapProduct">Purchased product.</param>
		public void TrackPurchase(IIapProduct iapProduct)
		{
			float price = 0;
			try
			{
				// An unparsable price logs to the server and the purchase is logged at 0.
				price = float.Parse(iapProduct.PriceAmount);
			}catch(System.Exception e)
			{
				Logger.ErrorServer("Error parsing price to float: {0}, {1}", iapProduct.PriceAmount, e);
			}

			var dict = new Dictionary<string, object>{ {"fb_content_id", iapProduct.ProductId} };
			foreach (var userInfo in UserMetadata.UserInfo())
			{
				dict.Add(userInfo.Key, userInfo.Value());
			}
			FB.AppEvents.LogPurchase(price, iapProduct.CurrencyCode, dict);
		}

	}
}
