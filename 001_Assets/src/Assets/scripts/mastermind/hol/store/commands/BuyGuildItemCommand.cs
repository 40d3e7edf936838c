/*
 * Buys a quantity of a guild store item with guild points. After checking that the item is still
 * active, it sends a server request and keeps the command alive until the reply. On success it
 * shows a negative guild points floaty, closes the amount picker and plays the buy sound; on
 * failure it only logs.
 */
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using mastermind.hol.store;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.popups;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.store.commands
{
    class BuyGuildItemCommand : Command
	{
		[Inject] public IStaticItem	Item	 	 { get; set; }
        [Inject] public int         Quantity     { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public IRemoteDataModel RemoteDataModel { get; set; }

	    public override void Execute() {
	        // Retain keeps the command alive after Execute returns, so the asynchronous reply can
	        // still use Item and Quantity. The reply handler calls Release.
	        Retain();

            if (Item.IsActive())
			    new GuildBuyGuildItemServerCommand(ServerCommandComplete, Item.Id, Quantity).StartRequest();
            else {
                // An expired item gets an error popup, and no request is sent.
                var errorPopup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorPopup.Populate(null, null, "ITEM_EXPIRED", false);
            }
	    }

	    private void ServerCommandComplete(bool success, System.Collections.Generic.List<IRemoteModel> serverResultObjects,
	                                       FlashInfo flashInfo)
	    {
			if (success && serverResultObjects != null) {
                // The floaty shows the total spent: a cost of 30 with Quantity 4 gives -120.
                FloatyTextManager.CreateFloatyText(CurrencyType.GuildPoints,
                                                   -(Item.GetGuildStoreCost() * Quantity)); 
                PopupManager.DismissPopup<PurchaseAmountView>();
        	    SfxManager.Play(StaticGameProp.BuyItemGoldSfx);
            }
            else
                Logger.Error("StoreMediator::OnServerComplete Failed");
	        
			Release();
		}
	}
}
