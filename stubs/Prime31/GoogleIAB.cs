// Stand-in for the Prime31 Google In-App Billing plugin (namespace Prime31): billing that answers
// unpaid. init reports billing as supported; queryInventory lists the products it is asked about
// (their ids; the stand-in has no price list) with the purchases still owned; every purchase ends
// in purchaseFailedEvent (user cancelled), and consuming a product not owned ends in
// consumePurchaseFailedEvent. Only a test's own call to GoogleIAB.ApproveNextPurchaseForTest makes
// the next purchase go through, signed as the game server stand-in checks (HMAC-SHA256 of the
// purchase JSON with SigningKey, in Base64), so nothing else can pass a purchase check.
// Events are raised at once, on the caller's thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Prime31
{
	public static class GoogleIAB
	{
		/// <summary>Google's response code for a purchase the user cancelled.</summary>
		public const int ResponseUserCanceled = 1;

		/// <summary>The key purchases are signed with; stubs/GameServer/StoreEndpoints.cs holds the same.</summary>
		private const string SigningKey = "billing-stand-in";

		private static readonly object Gate = new object();
		private static readonly List<GooglePurchase> Owned = new List<GooglePurchase>();
		private static bool _approveNextPurchase;

		/// <summary>
		/// For tests only: lets the next purchaseProduct go through. Nothing in the game, its start or
		/// its settings may call this.
		/// </summary>
		public static void ApproveNextPurchaseForTest()
		{
			lock (Gate)
			{
				_approveNextPurchase = true;
			}
		}

		public static void init(string publicKey)
		{
			GoogleIABManager.RaiseBillingSupported();
		}

		/// <summary>There is no native log to switch.</summary>
		public static void enableLogging(bool shouldEnable)
		{
		}

		/// <summary>The stand-in verifies nothing on the device: the game server checks the signature.</summary>
		public static void setAutoVerifySignatures(bool shouldVerify)
		{
		}

		public static void queryInventory(string[] skus)
		{
			List<GoogleSkuInfo> products = (skus ?? new string[0]).Distinct().Select(sku => new GoogleSkuInfo { productId = sku, price = "", priceCurrencyCode = "" }).ToList();
			List<GooglePurchase> owned;
			lock (Gate)
			{
				owned = Owned.ToList();
			}
			GoogleIABManager.RaiseQueryInventorySucceeded(owned, products);
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			GooglePurchase purchase = null;
			lock (Gate)
			{
				if (_approveNextPurchase)
				{
					_approveNextPurchase = false;
					purchase = new GooglePurchase { productId = sku, developerPayload = developerPayload, orderId = "test." + Guid.NewGuid().ToString("N") };
					purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, object>
					{
						{ "orderId", purchase.orderId },
						{ "productId", sku },
						{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
						{ "purchaseState", 0 },
						{ "developerPayload", developerPayload }
					});
					purchase.signature = Convert.ToBase64String(new HMACSHA256(Encoding.UTF8.GetBytes(SigningKey)).ComputeHash(Encoding.UTF8.GetBytes(purchase.originalJson)));
					Owned.Add(purchase);
				}
			}
			if (purchase == null)
			{
				GoogleIABManager.RaisePurchaseFailed("User canceled.", ResponseUserCanceled);
				return;
			}
			GoogleIABManager.RaisePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
			GoogleIABManager.RaisePurchaseSucceeded(purchase);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase;
			lock (Gate)
			{
				purchase = Owned.FirstOrDefault(p => p.productId == sku);
				Owned.Remove(purchase);
			}
			if (purchase == null)
			{
				GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
				return;
			}
			GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
#pragma warning disable CS0067 // never raised: billing is always there and the product query always answers
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<string> queryInventoryFailedEvent;
#pragma warning restore CS0067
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void RaiseBillingSupported()
		{
			billingSupportedEvent?.Invoke();
		}

		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			queryInventorySucceededEvent?.Invoke(purchases, skus);
		}

		internal static void RaisePurchaseCompleteAwaitingVerification(string purchaseData, string signature)
		{
			purchaseCompleteAwaitingVerificationEvent?.Invoke(purchaseData, signature);
		}

		internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			purchaseSucceededEvent?.Invoke(purchase);
		}

		internal static void RaisePurchaseFailed(string error, int response)
		{
			purchaseFailedEvent?.Invoke(error, response);
		}

		internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			consumePurchaseSucceededEvent?.Invoke(purchase);
		}

		internal static void RaiseConsumePurchaseFailed(string error)
		{
			consumePurchaseFailedEvent?.Invoke(error);
		}
	}

	public class GooglePurchase
	{
		public string orderId;
		public string productId;
		public string developerPayload;
		public string originalJson;
		public string signature;

		public override string ToString()
		{
			return string.Format("<GooglePurchase> orderId: {0}, productId: {1}, developerPayload: {2}", orderId, productId, developerPayload);
		}
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
		public string priceCurrencyCode;
		public long priceAmountMicros;
	}
}
