/*
 * Mediates the IAP store popup. It shows either a disabled message or a cell per IAP, asks for
 * those product ids to be verified, and removes every cell left unverified once a product list
 * comes back. A completed purchase rebuilds the whole view, and OnRemove detaches both listeners.
 */
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.iap.models;
using mastermind.hol.main;
using mastermind.hol.gamedata.models;
using System.Linq;
using mastermind.hol.gamedata.models.iap;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.iap.prefabs;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.notifications;

namespace Assets.scripts.mastermind.hol.iap
{
	class IapPopupMediator : Mediator 
	{
		[Inject]
		public IapPopupView View { get; set; }

		[Inject]
		public IapVerifyProductsSignal IapVerifyProductsSignal { get; set; }

		[Inject]
		public IapOnProductsVerfiedSignal IapOnProductsVerfiedSignal { get; set; }

		[Inject]
		public IPopupManager PopupManager { get; set; }

		[Inject]
		public IapProductPurchasedSignal IapProductPurchasedSignal { get; set; }
		
		/// <summary>
		/// The last verified product list. It is reused when the view is rebuilt after a purchase.
		/// </summary>
		List<IIapProduct> _products;

		public override void OnRegister()
		{
			base.OnRegister();

			IapProductPurchasedSignal.AddListener(OnIapProductPurchased);

			PopulateView();
		}

		void PopulateView()
		{
			// The override applies only when the metadata's bundle version string equals the
			// running app's bundle short version.
			bool forceAllIapActive = (RemoteDataModel.Instance.GameMetadata != null && RemoteDataModel.Instance.GameMetadata.EnableAllIapForBundleShortVersion == global::mastermind.hol.util.MMBridge.Instance.GetBundleShortVersion());
			if (StaticGameProp.DisableIap != 0 && !forceAllIapActive)
			{
				View.PopulateDisabledInfo();
			}
			else
			{
				// With the override, every IAP is listed, not only the active ones.
				List<IStaticIap> iaps = forceAllIapActive ? StaticDataModel.Instance.GetWhere<IStaticIap>(x => true) : StaticIap.GetActiveIaps();
				View.PopulateStore(iaps, forceAllIapActive);

				InAppNotificationManager.Iaps.MarkAsSeen();

				string[] arr = iaps.Select(iap => iap.ProductId).ToArray();

				IapOnProductsVerfiedSignal.AddListener(OnProductsVerified);
				IapVerifyProductsSignal.Dispatch(arr);

				// Reapplies the previously verified list to the freshly built cells. On the first
				// population _products is null, so nothing happens and the cells wait for the
				// signal.
				OnProductsVerified(_products);
			}
		}

		public override void OnRemove()
		{
			IapOnProductsVerfiedSignal.RemoveListener(OnProductsVerified);
			IapProductPurchasedSignal.RemoveListener(OnIapProductPurchased);
			base.OnRemove();
		}

		void OnIapProductPurchased()
		{
			PopulateView();
		}

		void OnProductsVerified(List<IIapProduct> products)
		{
			// A null list leaves all cells as they are, verified or not.
			if (products == null)
				return;

			_products = products;

			foreach (IIapProduct product in products)
			{
				foreach (IapCellView iapCellView in View.CellViews)
				{
					if (iapCellView.StaticIap.ProductId == product.ProductId)
					{
						// Each product is matched to cells by ProductId, so duplicate product ids
						// verify every matching cell.
						iapCellView.Verify(product);
					}
				}
			}

			// cleanup and remove unverified views
			List<IapCellView> unverifiedViews = View.CellViews.Where(x => x.Verified == false).ToList();
			if (unverifiedViews.Count > 0)
			{
				foreach (IapCellView unverified in unverifiedViews)
				{
					View.CellViews.Remove(unverified);
					NGUITools.Destroy(unverified.gameObject);
				}
				View.PositionItems();
			}

			// Clearing the deep link stops later PositionItems calls from scrolling to it again.
			View.DeepLinkItem = null;
		}
	}
}
