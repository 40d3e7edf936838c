/*
 * Gem store cell that shows the new-item badge and gem cost, and swaps the cost for a restock
 * label while a ranked item is at rank 0.
 */
using System.ComponentModel;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.notifications;
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.store.prefabs
{
    public class GemsStoreCellView : StoreCellViewBase 
    {
        [SerializeField] public UILabel RestockLabel;

        public override void Populate(IStaticItem item)
        {
            base.Populate(item);
            // The badge follows InAppNotificationManager.StoreGemsNewItems for the item stored by
            // base.Populate.
            StoreCellCommon.NewLabel.gameObject.SetActive(InAppNotificationManager.StoreGemsNewItems.IsNew(Item));
            StoreCellCommon.CostLabel.text = NumberFormatter.Format(item.GetStoreCost());
            RefreshGuildInfo();
        }

        /// <summary>
        /// The default values let the mediator call it with no arguments and still attach it as a
        /// sender-and-args event handler.
        /// </summary>
        public void OnGuildStoreChanged(object sender = null, PropertyChangedEventArgs propertyChangedEventArgs = null)
        {
            RefreshGuildInfo();
        }

        private void RefreshGuildInfo()
        {
            // Items without a rank always show the cost and currency icon.
            if (Item.HasRank() && Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks).Rank == 0)
            {
                RestockLabel.gameObject.SetActive(true);
                StoreCellCommon.CostLabel.gameObject.SetActive(false);
                CurrencyIcon.gameObject.SetActive(false);
            }
            else
            {
                RestockLabel.gameObject.SetActive(false);
                StoreCellCommon.CostLabel.gameObject.SetActive(true);
                CurrencyIcon.gameObject.SetActive(true);
            }
        }
    }
}
