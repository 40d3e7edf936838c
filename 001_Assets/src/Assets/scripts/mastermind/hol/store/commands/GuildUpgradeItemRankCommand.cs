/*
 * Upgrades the rank of a guild restock item. An active item triggers a server request, while an
 * expired one shows an error popup instead. On a successful reply it shows a floaty naming the new
 * rank and one for the crafting materials spent, closes the amount picker and plays the buy sound.
 * Failures are only logged.
 */
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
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
    class GuildUpgradeItemRankCommand : Command
    {
        [Inject] public IStaticItem Item { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        private int _upgradeCost;

        public override void Execute()
        {
            if (Item.IsActive())
            {
                Retain();
                // The cost is read before the request and kept in a field because the reply
                // arrives later. It becomes the negative crafting materials floaty.
                _upgradeCost = Item.GetGuildRestockCost();
                new GuildUpgradeItemRankServerCommand(OnServerCompleteCallback, Item.Id).StartRequest();
            }
            else
            {
                var errorPopup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorPopup.Populate(null, null, "ITEM_EXPIRED", false);
            }
        }

        void OnServerCompleteCallback(bool success, System.Collections.Generic.List<IRemoteModel> serverResultObjects, global::mastermind.gamedata.models.common.FlashInfo flashinfo)
        {
            if (success && serverResultObjects != null)
            {
                // The rank is read from GuildStore.PlayerItemRanks when the reply arrives and
                // inserted into the localized GUILD_RESTOCK_UPGRADED text.
                var rank = Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks).Rank;
                FloatyTextManager.CreateFloatyText(
                    FloatyTextType.UI_ItemRewards,
                    string.Format(LocalizationModel.Instance.Get("GUILD_RESTOCK_UPGRADED"), rank),
                    "content_label_green", Item.DisplayIcon, null, true);

                FloatyTextManager.CreateFloatyText(CurrencyType.CraftingMaterials, -_upgradeCost);
                PopupManager.DismissPopup<PurchaseAmountView>();
                SfxManager.Play(StaticGameProp.BuyItemGoldSfx);
            }
            else
                Logger.Error("UpgradeGuildItemCommand::OnServerComplete Failed");

            // Release runs on success and failure alike, ending the Retain from Execute.
            Release();
        }
    }
}
