/*
 * Connects an IAP cell's buy button to the purchase flow. A click dispatches
 * IapPurchaseProductSignal with quantity one only when the offer is active, or all offers are
 * forced active, and the device can make payments. Otherwise it shows an error popup with the
 * matching key.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.iap;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.util;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.popups;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.iap.models;

namespace Assets.scripts.mastermind.hol.iap.prefabs
{
	public class IapCellMediator : Mediator
	{
		/* Signals */
		[Inject] public IapCellView View { get; set; }
		[Inject] public IapPurchaseProductSignal IapPurchaseProductSignal { get; set; }
		[Inject] public IPopupManager PopupManager { get; set; }

		public override void OnRegister()
		{
			// The handler is added in OnRegister and removed in OnRemove, so a removed cell leaves
			// no listener on its button.
			EventDelegate.Add(View.BuyItemButton.onClick, OnBuyClick);
		}

		public override void OnRemove()
		{
			EventDelegate.Remove(View.BuyItemButton.onClick, OnBuyClick);
		}

		private void OnBuyClick()
		{
			// The expiry check runs first, so an inactive offer reports IAP_EXPIRED even on a
			// device that cannot make payments.
			if (View.StaticIap.IsActive() || View.ForceAllIapActive)
			{
				if (IapManager.Instance.CanMakePayments())
				{
					IapPurchaseProductSignal.Dispatch(View.StaticIap, View.IapProduct, 1);
				}
				else
				{
					ErrorPopupView popup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
					popup.Populate(null, null, "IAP_DEVICE_NOT_SUPPORTED");
				}
			}
			else
			{
				ErrorPopupView popup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
				popup.Populate(null, null, "IAP_EXPIRED");
			}
		}
	}
}
