/*
 * Asks the IapManager singleton for store data on the injected product ids, as a retained command.
 * A received list is forwarded unchanged through IapOnProductsVerfiedSignal. A failed request is
 * logged to the server and, outside the production environment, also shown as an error popup.
 * Either path calls Release, which removes both listeners.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.main;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.iap.models;

namespace Assets.scripts.mastermind.hol.iap.commands
{
	public class VerifyProductsCommand : Command
	{
		public VerifyProductsCommand()
		{
		}

        /* Properties */
        [Inject] public string[] ProductIds { get; set; }

		[Inject] public IapOnProductsVerfiedSignal IapOnProductsVerfiedSignal { get; set;	}

		[Inject] public IPopupManager PopupManager { get; set;	}

		public override void Execute()
		{
			// The command stays alive until one of the two product-list callbacks fires and
			// releases it.
			Retain();

			IapManager.Instance.ProductListReceivedSignal.AddListener(OnProductListReceived);
			IapManager.Instance.ProductListRequestFailedSignal.AddListener(OnProductListRequestFailed);

			IapManager.Instance.RequestProductData(ProductIds);
		}

		public override void Release()
		{
			base.Release();

			IapManager.Instance.ProductListReceivedSignal.RemoveListener(OnProductListReceived);
			IapManager.Instance.ProductListRequestFailedSignal.RemoveListener(OnProductListRequestFailed);
		}

		private void OnProductListReceived(List<IIapProduct> productList)
		{
			IapOnProductsVerfiedSignal.Dispatch(productList);

			Release();
		}

		private void OnProductListRequestFailed(string error)
		{
			// The popup appears only outside production; the server log below runs in every
			// environment.
			if (!AppSettings.Instance.IsProdEnv())
			{
				ErrorPopupView popup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
				popup.Populate(null, null, "IAP_PRODUCT_LIST_REQUEST_FAIL");
			}

			Logger.ErrorServer("VerifyProductsCommandItunes: request failed with error '{0}'", error);
			Release();
		}
	}
}
