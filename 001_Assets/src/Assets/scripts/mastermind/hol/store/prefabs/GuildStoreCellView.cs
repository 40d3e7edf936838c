/*
 * Guild store cell that shows either the item's personal guild currency price or a prompt in its
 * place. Non-members see a join-guild prompt, and members whose current rank level is 0 see a
 * restock prompt. Populate adds the new marker and the price. OnGuildStoreChanged reruns the
 * description and price whenever the mediator reports a guild store change.
 */
using System.ComponentModel;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.store;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.store.prefabs
{
    public class GuildStoreCellView : StoreCellViewBase
    {
        /// <summary>
        /// Shown in place of the cost whenever the item can't be bought here yet.
        /// </summary>
        [SerializeField]
        public UILabel RestockLabel;
        
        public override void Populate(global::mastermind.hol.gamedata.models.item.IStaticItem item)
        {
            base.Populate(item);
            StoreCellCommon.NewLabel.gameObject.SetActive(InAppNotificationManager.StoreGuildNewItems.IsNew(Item));
            RefreshGuildItemCount();
        }

        /// <summary>
        /// The default arguments allow a direct call from the mediator's OnRegister as well as use
        /// as an event handler.
        /// </summary>
        public void OnGuildStoreChanged(object sender = null, PropertyChangedEventArgs propertyChangedEventArgs = null)
        {
            RefreshDescription();
            RefreshGuildItemCount();
        }

        private void RefreshGuildItemCount()
        {
            // Membership is read from the singleton, not an injected model.
            var isMember = RemoteDataModel.Instance.Player.IsGuildMember;
            if(!isMember)
            {
                RestockLabel.gameObject.SetActive(true);
                RestockLabel.SetKey("STORE_JOIN_GUILD");
                CurrencyIcon.gameObject.SetActive(false);
                StoreCellCommon.CostLabel.gameObject.SetActive(false);
                return;
            }

            var rank = Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks);
            // Each branch sets the restock label, icon and cost label, so the result never depends
            // on the previous call.
            if(rank.Level > 0)
            {
                RestockLabel.gameObject.SetActive(false);
                CurrencyIcon.gameObject.SetActive(true);
                StoreCellCommon.CostLabel.gameObject.SetActive(true);
                StoreCellCommon.CostLabel.text = NumberFormatter.Format(Item.GetGuildStoreCost());
            }
            else
            {
                RestockLabel.gameObject.SetActive(true);
                RestockLabel.SetKey("STORE_GUILD_RESTOCK");
                CurrencyIcon.gameObject.SetActive(false);
                StoreCellCommon.CostLabel.gameObject.SetActive(false);
            }
            

        }
    }
}
