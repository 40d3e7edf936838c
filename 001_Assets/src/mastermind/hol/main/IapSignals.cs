/*
 * Declares in-app purchase signals: one carries a list of products, one a static IAP, a product
 * and an int, one a string array, and one has no payload.
 */
using mastermind.hol.gamedata.models.iap;
using strange.extensions.signal;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.scripts.mastermind.hol.iap.models;

namespace mastermind.hol.main
{
	public class IapOnProductsVerfiedSignal : Signal<List<IIapProduct>>
	{

	}

	public class IapPurchaseProductSignal : Signal<IStaticIap, IIapProduct, int>
	{

	}

	public class IapVerifyProductsSignal : Signal<String[]>
	{
        
	}

	public class IapProductPurchasedSignal : Signal
	{

	}		
}
