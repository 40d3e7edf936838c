/*
 * Buys a dungeon item with the currency type passed in. The cost is computed from the item's
 * current upgrade rank before the request is sent. The request goes to the guild endpoint when
 * paying with crafting materials and to the regular one otherwise. A successful reply shows the
 * spent amount as a floaty in that currency and runs the optional callback.
 */
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.net;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.store.commands
{
    public class PurchaseDungeonCommand : Command
	{
	    [Inject] public IStaticItem Item { get; set; } 
        [Inject] public CurrencyType CostType { get; set; }
        /// <summary>
        /// May be null; it runs only after a successful reply.
        /// </summary>
        [Inject] public EventDelegate.Callback Callback { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
	    [Inject] public IRemoteDataModel RemoteDataModel { get; set; }
        private int _cost;

        public override void Execute()
        {
            Retain();

            // Fixed at send time from GuildStore.PlayerItemRanks, so the floaty uses the price at
            // the moment of the request.
            _cost = Item.GetCost(CostType, Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks));

            // Any currency other than CraftingMaterials, including HardCurrency, takes the regular
            // purchase path.
            if (CostType == CurrencyType.CraftingMaterials)
                new GuildPurchaseDungeonServerCommand(ServerCommandComplete, Item.Id).StartRequest();
            else 
                new PurchaseDungeonServerCommand(ServerCommandComplete, Item.Id).StartRequest();
        }

        private void ServerCommandComplete(bool success, System.Collections.Generic.List<IRemoteModel> serverResultObjects,
                                           FlashInfo flashInfo)
        {
            if (success && serverResultObjects != null) {
                FloatyTextManager.CreateFloatyText(CostType, -_cost);

                if(Callback != null)
                    Callback();
            }
            else
                Logger.Error("StoreMediator::OnServerComplete Failed");

            Release();
        }
	}
}
