/*
 * Connects the Prime31 Google Play billing plugin to the game's IIapManager interface and signals.
 * The constructor subscribes to the plugin's events and then initialises billing. PurchaseProduct
 * remembers and persists the chosen IAP, then starts the store purchase. The store result arrives
 * in OnPurchaseAwaitingConfirmation, which finds the matching static IAP and sends the purchase
 * data and signature to the server. OnValidation then consumes the product, retries, or gives up.
 * Only a successful consume raises OnPurchaseSuccededAndAwardedSignal.
 */
using mastermind.core.util;
using Newtonsoft.Json;
using Prime31;
using strange.extensions.signal.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Assets.scripts.mastermind.hol.iap.models;
using Assets.scripts.mastermind.hol.net.player;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.iap;
using Assets.scripts.mastermind.hol.util;
using mastermind.gamedata.util;
using Assets.scripts.mastermind.hol.build;

namespace Assets.scripts.mastermind.hol.iap
{
	public class IapManagerGoogle : IIapManager
	{
		private const int RETRY_MAX = 2;

		/// <summary>
		/// The IAP the current purchase is for. PurchaseProduct sets it, and VerifyStaticIapModel
		/// replaces it when its ProductId does not match the store's result.
		/// </summary>
		private IStaticIap _staticIapModel;

		/// <summary>
		/// The store-side product for the current purchase, used for tracking. It may end up null
		/// when no matching product can be recovered.
		/// </summary>
		private IIapProduct _iapProduct;

		private int _quantity;

		/// <summary>
		/// Counts validation resends for the current transaction. It is reset to 0 on each new
		/// confirmation and capped by the literal 2 in OnValidation.
		/// </summary>
		private int _retryCount;

		/// <summary>
		/// The Base64 of the UTF-8 purchase JSON and, below, the store signature. Both are kept so
		/// OnValidation can resend the exact same request.
		/// </summary>
		private string _base64Transcation;

		private string _signature;

		/// <summary>
		/// Stays false until the plugin raises billingSupportedEvent.
		/// </summary>
		private bool _canMakePayments;

		/// <summary>
		/// Set to true when a validation request is sent and to false once its outcome has been
		/// handled.
		/// </summary>
		private bool _validationRequestActive = true;

		public Signal OnPurchaseCanceledSignal { get; private set; }

		public Signal OnPurchaseFailedSignal { get; private set; }

		public Signal OnPurchaseSuccededAndAwardedSignal { get; private set; }

		public Signal OnPurchaseValidationTimeoutSignal { get; private set; }

		public Signal<List<IIapProduct>> ProductListReceivedSignal { get; private set; }

		public Signal<string> ProductListRequestFailedSignal { get; private set; }

		public IapManagerGoogle()
		{
			this.OnPurchaseCanceledSignal = new Signal();
			this.OnPurchaseFailedSignal = new Signal();
			this.OnPurchaseSuccededAndAwardedSignal = new Signal();
			this.OnPurchaseValidationTimeoutSignal = new Signal();
			this.ProductListReceivedSignal = new Signal<List<IIapProduct>>();
			this.ProductListRequestFailedSignal = new Signal<string>();
			// Loads the saved LastIapId and LastIapProduct so VerifyStaticIapModel can fall back
			// to them.
			PersistentIapData.Instance.LoadPersistentSettingsJson(null, false);
			GoogleIABManager.billingSupportedEvent += new Action(this.OnBillingSupported);
			GoogleIABManager.billingNotSupportedEvent += new Action<string>(this.OnBillingNotSupported);
			if (AppSettings.Instance.IsProdEnv())
			{
				GoogleIAB.enableLogging(false);
			}
			else
			{
				GoogleIAB.enableLogging(true);
			}
			// With automatic verification off, the raw purchase JSON and signature come through
			// the awaiting-verification event, and checking them is left to the server request in
			// OnPurchaseAwaitingConfirmation.
			GoogleIAB.setAutoVerifySignatures(false);
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += new Action<string, string>(this.OnPurchaseAwaitingConfirmation);
			GoogleIABManager.purchaseFailedEvent += new Action<string, int>(this.OnPurchaseFailed);
			GoogleIABManager.purchaseSucceededEvent += new Action<GooglePurchase>(this.OnPurchaseSuccessful);
			GoogleIABManager.queryInventorySucceededEvent += new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(this.OnProductListReceived);
			GoogleIABManager.queryInventoryFailedEvent += new Action<string>(this.ProductListRequestFailedSignal.Dispatch);
			GoogleIABManager.consumePurchaseSucceededEvent += new Action<GooglePurchase>(this.OnConsumePurchaseSucceeded);
			GoogleIABManager.consumePurchaseFailedEvent += new Action<string>(this.OnConsumePurchaseFailed);
			// Init runs after every handler is attached, so the billing-supported result it
			// produces reaches this object.
			GoogleIAB.init(MMBuildConfig.ValueForKey(MMBuildConfig.GoogleIapPubKey));
		}

		private void OnBillingSupported()
		{
			Logger.LogServerWithType(ServerLogType.IapProxy, "OnBillingSupported - {0}", new object[]
			{
				this
			});
			this._canMakePayments = true;
		}

		private void OnBillingNotSupported(string error)
		{
			Logger.LogServerWithType(ServerLogType.IapProxy, "OnBillingNotSupported - {0} - {1}", new object[]
			{
				this,
				error
			});
			this._canMakePayments = false;
		}

		private void OnPurchaseAwaitingConfirmation(string purchaseData, string signature)
		{
			GooglePurchaseData googlePurchaseData = null;
			string productId = null;
			// A parse failure leaves productId null. VerifyStaticIapModel still runs, but the null
			// googlePurchaseData makes the check below log the failure and return without
			// validating.
			try
			{
				googlePurchaseData = JsonConvert.DeserializeObject<GooglePurchaseData>(purchaseData);
				productId = googlePurchaseData.productId;
			}
			catch (Exception ex)
			{
				Logger.LogServerWithType(ServerLogType.IapProxy, "OnPurchaseAwaitingConfirmation = Failed to parse purchase data: {0}, with exception: {1}", new object[]
				{
					purchaseData,
					ex
				});
			}
			this.VerifyStaticIapModel(productId);
			if (this._staticIapModel == null || googlePurchaseData == null)
			{
				Logger.LogServerWithType(ServerLogType.IapFailed, "OnPurchaseAwaitingConfirmation failed - bogus product id - {0} - {1} - {2}", new object[]
				{
					this,
					purchaseData,
					signature
				});
				return;
			}
			Logger.LogServerWithType(ServerLogType.IapProxy, "OnPurchaseAwaitingConfirmation - {0} - {1}", new object[]
			{
				this,
				purchaseData
			});
			// The purchase JSON is sent as Base64 of its UTF-8 bytes. For example, the characters
			// {"a" become eyJhIg.
			byte[] bytes = Encoding.UTF8.GetBytes(purchaseData);
			this._base64Transcation = Convert.ToBase64String(bytes);
			this._signature = signature;
			this._retryCount = 0;
			this._validationRequestActive = true;
			// The server request is keyed by the static IAP Id, not by the store product id.
			new PlayerValidatePurchaseGoogle(new PlayerPurchaseCallback(this.OnValidation), this._staticIapModel.Id, this._base64Transcation, signature).StartRequest();
		}

		/// <summary>
		/// Handles the server's verdict. Success tracks the purchase and consumes it; an
		/// already-processed transaction is consumed without tracking; a retryable error is resent
		/// up to twice; anything else ends the attempt.
		/// </summary>
		private void OnValidation(bool success, bool shouldRetry, string errorCode)
		{
			Logger.LogServerWithType(ServerLogType.IapProxy, "OnValidation - {0} - success: {1}", new object[]
			{
				this,
				success
			});
			if (success)
			{
				if (this._iapProduct != null)
				{
					Tracking.TrackPurchase(this._iapProduct);
				}
				// Consuming clears the store-owned item so it can be bought again. The consume
				// events, not this method, raise the awarded or failed signal.
				GoogleIAB.consumeProduct(this._staticIapModel.ProductId);
				this._validationRequestActive = false;
				return;
			}
			if (errorCode == "IAP_TRANSACTION_ALREADY_PROCESSED")
			{
				GoogleIAB.consumeProduct(this._staticIapModel.ProductId);
				this._validationRequestActive = false;
				return;
			}
			// Example: the first request fails with shouldRetry, so _retryCount goes to 1 and the
			// request is resent. A second failure sends it to 2 and resends again. A third failure
			// skips this branch and reaches the timeout below, for three requests in all.
			if (shouldRetry && this._retryCount < 2)
			{
				if (this._base64Transcation != null)
				{
					this._retryCount++;
					Logger.LogServerWithType(ServerLogType.IapProxy, "Retrying validation - {0} ", new object[]
					{
						this
					});
					this._validationRequestActive = true;
					new PlayerValidatePurchaseGoogle(new PlayerPurchaseCallback(this.OnValidation), this._staticIapModel.Id, this._base64Transcation, this._signature).StartRequest();
					return;
				}
				Logger.LogServerWithType(ServerLogType.IapFailed, "Unable to retry validation - {0}", new object[]
				{
					this
				});
				this._validationRequestActive = false;
				this.OnPurchaseCanceledSignal.Dispatch();
				return;
			}
			else
			{
				// Once retries are used up, a retryable error raises the timeout signal. A
				// non-retryable error only clears the flag and raises no signal.
				if (shouldRetry)
				{
					this._validationRequestActive = false;
					this.OnPurchaseValidationTimeoutSignal.Dispatch();
					return;
				}
				this._validationRequestActive = false;
				return;
			}
		}

		private void OnConsumePurchaseSucceeded(GooglePurchase googlePurchase)
		{
			Logger.LogServerWithType(ServerLogType.IapProxy, "OnConsumePurchaseSucceeded - {0} - msg: {1}", new object[]
			{
				this,
				googlePurchase
			});
			this.OnPurchaseSuccededAndAwardedSignal.Dispatch();
		}

		private void OnConsumePurchaseFailed(string error)
		{
			Logger.LogServerWithType(ServerLogType.IapFailed, "OnConsumePurchaseFailed - {0} - msg: {1}", new object[]
			{
				this,
				error
			});
			this.OnPurchaseFailedSignal.Dispatch();
		}

		private void OnPurchaseFailed(string result, int response)
		{
			Logger.LogServerWithType(ServerLogType.IapFailed, "OnPurchaseFailed - {0} - msg: {1}, {2}", new object[]
			{
				this,
				result,
				response
			});
			this.OnPurchaseFailedSignal.Dispatch();
		}

		private void OnPurchaseSuccessful(GooglePurchase googlePurchase)
		{
			Logger.LogServerWithType(ServerLogType.IapProxy, "OnPurchaseSuccessful - {0} - {1}", new object[]
			{
				this,
				googlePurchase
			});
		}

		private void OnProductListReceived(List<GooglePurchase> googlePurchases, List<GoogleSkuInfo> googleSkuInfos)
		{
			// ThreadHelper.Instance hosts the coroutine, because this class has no coroutine host
			// of its own.
			ThreadHelper.Instance.StartCoroutine(this.FinishTransactions(googlePurchases));
			List<IIapProduct> products = new List<IIapProduct>();
			foreach (GoogleSkuInfo skuInfo in googleSkuInfos)
			{
				// Only the SKU details become products. The owned purchases go to
				// FinishTransactions instead.
				products.Add(new IapProductGoogle(skuInfo));
			}
			this.ProductListReceivedSignal.Dispatch(products);
		}

		/// <summary>
		/// Logs the first owned purchase returned by the inventory query as a server failure, then
		/// ends. It does not consume it.
		/// </summary>
		private IEnumerator FinishTransactions(List<GooglePurchase> googlePurchases)
		{
			List<GooglePurchase>.Enumerator enumerator = googlePurchases.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GooglePurchase googlePurchase = enumerator.Current;
				Logger.LogServerWithType(ServerLogType.IapFailed, "FinishTransactions - something consumed on startup = can't finish transaction - {0} - {1}", new object[]
				{
					this,
					googlePurchase
				});
				yield break;
			}
		}

		public bool CanMakePayments()
		{
			return this._canMakePayments;
		}

		public void PurchaseProduct(IStaticIap staticIap, IIapProduct iapProductItunes, int quantity)
		{
			this._staticIapModel = staticIap;
			this._iapProduct = iapProductItunes;
			// The chosen IAP is saved and flushed before the store call, so VerifyStaticIapModel
			// can recover it later when the in-memory fields no longer match.
			PersistentIapData.Instance.Settings.LastIapId = staticIap.Id;
			PersistentIapData.Instance.Settings.LastIapProduct = new IapProduct(iapProductItunes);
			PersistentIapData.Instance.Flush();
			this._quantity = quantity;
			Logger.LogServerWithType(ServerLogType.IapProxy, "PurchaseProduct - {0}", new object[]
			{
				this
			});
			// The developer payload is JSON holding the static IAP Id, for example {"staticId":5}.
			GoogleIAB.purchaseProduct(staticIap.ProductId, JsonConvert.SerializeObject(new GooglePurchasePayload
			{
				staticId = staticIap.Id
			}));
		}

		public void RequestProductData(string[] productIds)
		{
			GoogleIAB.queryInventory(productIds);
		}

		public void SetApplicationUsername(string name)
		{
		}

		/// <summary>
		/// Makes _staticIapModel match productId. It tries, in order, the current value, the
		/// persisted LastIapId, the active IAPs and then all IAPs. Each Find overwrites the field,
		/// so it ends up either matching or null.
		/// </summary>
		private void VerifyStaticIapModel(string productId)
		{
			Func<bool> staticIapMatches = () => this._staticIapModel != null && this._staticIapModel.ProductId == productId;
			Func<bool> iapProductMatches = () => this._iapProduct != null && this._iapProduct.ProductId == productId;
			if (!staticIapMatches())
			{
				this._staticIapModel = StaticDataModel.Instance.Get<IStaticIap>(PersistentIapData.Instance.Settings.LastIapId, null);
				if (!staticIapMatches())
				{
					List<IStaticIap> list = StaticIap.GetActiveIaps();
					// Sorting by DisplayOrder makes Find return the match with the lowest
					// DisplayOrder when several share a product id.
					list.Sort((IStaticIap x, IStaticIap y) => x.DisplayOrder.CompareTo(y.DisplayOrder));
					this._staticIapModel = list.Find((IStaticIap x) => x.ProductId == productId);
					if (this._staticIapModel != null)
					{
						Logger.LogServerWithType(ServerLogType.IapProxy, "VerifyStaticIapModel- found static iap model from active iaps - {0}", new object[]
						{
							this
						});
					}
				}
				if (!staticIapMatches())
				{
					List<IStaticIap> list2 = StaticDataModel.Instance.GetWhere<IStaticIap>((IStaticIap x) => true, null);
					list2.Sort((IStaticIap x, IStaticIap y) => x.DisplayOrder.CompareTo(y.DisplayOrder));
					this._staticIapModel = list2.Find((IStaticIap x) => x.ProductId == productId);
					if (this._staticIapModel != null)
					{
						Logger.LogServerWithType(ServerLogType.IapProxy, "VerifyStaticIapModel- found static iap model from all iaps - {0}", new object[]
						{
							this
						});
					}
				}
				if (!staticIapMatches())
				{
					Logger.LogServerWithType(ServerLogType.IapProxy, "Error couldn't find iap with productId: {0} for: {1}", new object[]
					{
						productId,
						this
					});
				}
			}
			// The store product is only recovered, from the persisted LastIapProduct, once the
			// static model matches. If that also fails to match, it is cleared to null.
			if (staticIapMatches() && !iapProductMatches())
			{
				this._iapProduct = PersistentIapData.Instance.Settings.LastIapProduct;
				if (!iapProductMatches())
				{
					this._iapProduct = null;
				}
			}
		}
	}

	internal class GooglePurchaseData
	{
		public string productId { get; set; }
	}

	internal class GooglePurchasePayload
	{
		public int staticId { get; set; }
	}
}
