/*
 * Routes a gem store purchase to the right popup. It first checks that the player's hard currency
 * covers one unit of the item and shows an error popup if not. Dungeon items open the dungeon
 * purchase popup, whose confirm callback deep-links to the world map at a dungeon; every other
 * item opens the amount selector. The command finishes synchronously and does not retain itself.
 */
using System.Linq;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.main;
using mastermind.hol.store;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.popups;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.store.commands
{
    public class BuyItemSelectorCommand : Command
	{
		[Inject] public IStaticItem	Item	 	 	{ get; set; }
        [Inject] public IPopupManager PopupManager 	{ get; set; }
        [Inject] public DeepLinkDungeonSignal DeepLinkDungeonSignal { get; set; }
	    [Inject] public IRemoteDataModel RemoteDataModel { get; set; }
		
		public override void Execute() {
            // The check is a strict less-than, so 100 hard currency against a cost of 100 passes.
            if (RemoteDataModel.Player.HardCurrency < Item.GetStoreCost())
            {
                var errorPopup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorPopup.Populate(null, null, "NOT_ENOUGH_HARD_CURRENCY", true);
            }
            else if (Item.Type == ItemType.Dungeon)
            {
                var purchaseMandraksPopup =
                    PopupManager.LoadPopup<Assets.scripts.mastermind.hol.store.popups.PurchaseDungeonPopupView>(
                                                                Popups.PurchaseDungeonPopupView);
                purchaseMandraksPopup.Populate(Item, delegate
                {
                    // Deep-links to the first static dungeon in the player's purchase dungeon
                    // info. That list is read when the callback runs, not when the popup opens,
                    // and First throws if it is empty.
                    DeepLinkDungeonSignal.Dispatch(new LoadWorldMapSignalParams
                        {
                            StaticDungeon = RemoteDataModel.PlayerDungeonList.PurchaseDungeonInfo.StaticDungeons.First()
                        });
                });
            }
            else
            {
                var amountPopup = PopupManager.LoadPopup<PurchaseAmountView>(Popups.StoreAmountSelector);
                amountPopup.LoadItem(Item, RemoteDataModel, PurchaseType.StoreItem);
            }
		}
	}
}
