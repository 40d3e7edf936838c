/*
 * Fallback IIapManager with no store behind it: CanMakePayments is always false, and purchase,
 * product request and username calls do nothing. Its signal properties are never assigned here.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.iap.models;
using mastermind.hol.gamedata.models.iap;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.iap
{
	public class IapManagerNone : IIapManager
	{
		public Signal OnPurchaseCanceledSignal{get; private set;}
		public Signal OnPurchaseFailedSignal{get; private set;}
		public Signal OnPurchaseSuccededAndAwardedSignal{get; private set;}
		public Signal OnPurchaseValidationTimeoutSignal{get; private set;}
		public Signal<List<IIapProduct>> ProductListReceivedSignal { get; private set; }
		public Signal<string> ProductListRequestFailedSignal { get; private set; }

		public bool CanMakePayments()
		{
			return false; //default to false since this is the fallback implementation
		}

		public void PurchaseProduct(IStaticIap staticIap, IIapProduct iapProductItunes, int quantity)
		{
		}

		public void RequestProductData(string[] productIds)
		{
		}

		public void SetApplicationUsername(string name)
		{
		}
	}
}
