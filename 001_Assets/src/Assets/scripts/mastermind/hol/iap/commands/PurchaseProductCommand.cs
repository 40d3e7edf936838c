/*
 * Runs one in-app purchase as a retained command. Execute blocks popup input, subscribes to the
 * four outcome signals of the IapManager singleton, passes the player's id as the application
 * username and starts the purchase. Whichever outcome fires calls Release, which removes all four
 * listeners and re-enables input under the same token. A failure also shows an error popup, and a
 * success dispatches IapProductPurchasedSignal before releasing.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.iap;
using mastermind.hol.main;
using strange.extensions.command.impl;
using UnityEngine;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;

namespace Assets.scripts.mastermind.hol.iap.commands
{
	public class PurchaseProductCommand : Command
	{
		/// <summary>
		/// Token passed to both DisableInput and EnableInput, so the input lock taken in Execute is
		/// lifted by the matching call in Release.
		/// </summary>
		private const string _disableInputToken = "PurchaseProductCommandItunes";

		/* Signals */
		[Inject] public IStaticIap StaticIap { get; set; }
		[Inject] public models.IIapProduct IapProduct { get; set; }
		[Inject] public int Quantity { get; set; }
		[Inject] public IPopupManager PopupManager { get; set; }
		[Inject] public IRemoteDataModel RemoteDataModel { get; set; }
		[Inject] public IapProductPurchasedSignal IapProductPurchasedSignal { get; set; }

		/* Execution */
		public override void Execute()
		{
			// Retain keeps the command alive after Execute returns, until an asynchronous purchase
			// callback calls Release.
			Retain();

			PopupManager.DisableInput(_disableInputToken);

			IapManager.Instance.OnPurchaseCanceledSignal.AddListener(OnPurchaseCancelled);
			IapManager.Instance.OnPurchaseFailedSignal.AddListener(OnPurchaseFailed);
			IapManager.Instance.OnPurchaseSuccededAndAwardedSignal.AddListener(OnPurchaseSuccess);
			IapManager.Instance.OnPurchaseValidationTimeoutSignal.AddListener(OnPurchaseValidationTimeout);

			// The username is set before PurchaseProduct so it is already in place when the
			// purchase request starts.
			IapManager.Instance.SetApplicationUsername(RemoteDataModel.Player.Id);
			IapManager.Instance.PurchaseProduct(StaticIap, IapProduct, Quantity);
		}

		public override void Release()
		{
			base.Release();

			IapManager.Instance.OnPurchaseCanceledSignal.RemoveListener(OnPurchaseCancelled);
			IapManager.Instance.OnPurchaseFailedSignal.RemoveListener(OnPurchaseFailed);
			IapManager.Instance.OnPurchaseSuccededAndAwardedSignal.RemoveListener(OnPurchaseSuccess);
			IapManager.Instance.OnPurchaseValidationTimeoutSignal.RemoveListener(OnPurchaseValidationTimeout);

			PopupManager.EnableInput(_disableInputToken);
		}

		/* Callbacks */
		private void OnPurchaseCancelled()
		{
			Release();
		}

		private void OnPurchaseFailed()
		{
			ErrorPopupView popup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
			// The popup gets only the localization key; both of the first Populate arguments are
			// null.
			popup.Populate(null, null, "IAP_PURCHASE_FAILED");

			Release();
		}

		private void OnPurchaseSuccess()
		{
			IapProductPurchasedSignal.Dispatch();
			Release();
		}

		/// <summary>
		/// A validation timeout ends the command like a cancellation: nothing is shown and nothing
		/// is dispatched.
		/// </summary>
		private void OnPurchaseValidationTimeout()
		{
			Release();
		}
	}
}
