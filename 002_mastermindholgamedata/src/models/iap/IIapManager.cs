using System.Collections.Generic;
using Assets.scripts.mastermind.hol.iap.models;
using strange.extensions.signal.impl;

namespace mastermind.hol.gamedata.models.iap
{
	/// <summary>
	/// A store billing client: product look-up, purchase, and the signals reporting how a
	/// purchase ended.
	/// </summary>
	public interface IIapManager
	{
		Signal OnPurchaseCanceledSignal { get; }
		Signal OnPurchaseFailedSignal { get; }
		Signal OnPurchaseSuccededAndAwardedSignal { get; }
		Signal OnPurchaseValidationTimeoutSignal { get; }
		Signal<List<IIapProduct>> ProductListReceivedSignal { get; }
		Signal<string> ProductListRequestFailedSignal { get; }

		bool CanMakePayments();

		void PurchaseProduct(IStaticIap staticIap, IIapProduct iapProduct, int quantity);

		void RequestProductData(string[] productIds);

		void SetApplicationUsername(string name);
	}
}
