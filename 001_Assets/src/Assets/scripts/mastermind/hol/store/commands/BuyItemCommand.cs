/*
 * Runs the same flow for gem store items paid in hard currency. An active item is bought through
 * BuyItemServerCommand with the chosen quantity. A successful reply shows the hard currency spent
 * as a floaty and dismisses the amount picker; any failure is only logged.
 */
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.net;
using mastermind.hol.store;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.popups;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.store.commands
{
    class BuyItemCommand : Command
	{
		[Inject] public IStaticItem	Item	 	 { get; set; }
        [Inject] public int         Quantity     { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public IRemoteDataModel RemoteDataModel { get; set; }

	    public override void Execute() {
	        // Retained so the command survives until ServerCommandComplete runs and calls Release.
	        Retain();
            if (Item.IsActive()) 
			    new BuyItemServerCommand(ServerCommandComplete, Item.Id, Quantity).StartRequest();
            else {
                var errorPopup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorPopup.Populate(null, null, "ITEM_EXPIRED", false);
            }
	    }

	    private void ServerCommandComplete(bool success, System.Collections.Generic.List<IRemoteModel> serverResultObjects,
	                                       FlashInfo flashInfo)
	    {
			// Success needs both the flag and a non-null result list; otherwise nothing on screen
			// changes.
			if (success && serverResultObjects != null) {
                // GetStoreCost is per unit, so a cost of 25 with Quantity 3 shows -75.
                FloatyTextManager.CreateFloatyText(CurrencyType.HardCurrency, -(Item.GetStoreCost() * Quantity));
                PopupManager.DismissPopup<PurchaseAmountView>();
            }
            else
                Logger.Error("StoreMediator::OnServerComplete Failed");
	        
			Release();
		}
	}
}
