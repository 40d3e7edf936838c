/*
 * Drives the store screen, which has a gems tab and, unless a game property disables the guild
 * store, a guild points tab and a restock tab. On activation it fills the scroll views from static
 * item data, subscribes to the jump-to-item signal, the tab-selected signal and guild changes, and
 * lays out the tabs. Deactivation removes those same subscriptions. The tab layout depends on
 * whether the player's guild membership carries the restock permission, and it is redone whenever
 * the guild changes. Each tab selection requests the guild store, marks that tab's new-item
 * notification as seen and switches the top bar state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.store.prefabs;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.store
{
    internal class StoreMediator : Mediator
    {
        /// <summary>
        /// Holds the last applied tab layout. It starts at None, and ConfigureTabs never computes
        /// None, so the first call always lays out the tabs.
        /// </summary>
        private StoreTabState _tabState = StoreTabState.None;

        [Inject]
        public StoreView View { get; set; }

        [Inject]
        public StoreJumpToItemSignal StoreJumpToItemSignal { get; set; }

        [Inject]
        public GetGuildStoreSignal GetGuildStoreSignal { get; set; }

        [Inject]
        public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // The new-item badges are attached once per registration and detached in OnRemove,
            // separately from the subscriptions made on each activation.
            View.GemsNotification.RegisterInAppNotification(InAppNotificationManager.StoreGemsNewItems);
            View.PointsNotification.RegisterInAppNotification(InAppNotificationManager.StoreGuildNewItems);
            View.RestockNotification.RegisterInAppNotification(InAppNotificationManager.StoreGuildRestockNewItems);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.GemsNotification.UnRegisterInAppNotification();
            View.PointsNotification.UnRegisterInAppNotification();
            View.RestockNotification.UnRegisterInAppNotification();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            var gemItemsForSale = StaticItem.GetAllActive(CurrencyType.HardCurrency);
            gemItemsForSale.AddRange(StaticItem.GetActivePurchaseDungeons(CurrencyType.HardCurrency));
            // Drops rank-based items whose current upgrade rank, looked up in the player's guild
            // store ranks, is 0. Items without ranks stay in the list.
            gemItemsForSale.RemoveAll(x => x.HasRank() && x.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks).Rank == 0);
            View.GemStoreScrollView.PopulateStore<GemsStoreCellView>(gemItemsForSale.OrderBy(x => x.DisplayOrder).ToList(), View.GemsCellPrefab);

            if(!StaticGameProp.DisableGuildStore)
            {
                var guildItemsForSale = StaticItem.GetAllActive(CurrencyType.GuildCurrency);
                // This store is filled before the AddRange below, which appends guild-goods
                // dungeon purchases to this same list for the restock view.
                View.GuildStoreScrollView.PopulateStore<GuildStoreCellView>(guildItemsForSale, View.GuildCellPrefab);

                guildItemsForSale.AddRange(StaticItem.GetActivePurchaseDungeons(CurrencyType.GuildGoods));
                View.GuildRestockScrollView.PopulateStore<GuildRestockStoreCellView>(guildItemsForSale.OrderBy(x => x.DisplayOrder).ToList(), View.GuildRestockCellPrefab);
            }
            
            // Each subscription made here is removed in OnDeactivate; otherwise repeated
            // activations would stack duplicate handlers.
            StoreJumpToItemSignal.AddListener(OnJumpToItem);
            View.TabSelectedSignal.AddListener(OnTabSelected);
            
            RemoteDataModel.Instance.GuildChanged += ConfigureTabs;
            ConfigureTabs();

            // Called once directly so the guild store request, the seen markers and the top bar
            // state match whichever tab is selected after ConfigureTabs.
            OnTabSelected();

            if(RemoteDataModel.Instance.Player.IsGuildMember)
            {
                View.GuildStoreScrollView.Subheader.SetKey("STORE_GUILD_POINTS_HEADER_MEMBER");
            }
            else
            {
                View.GuildStoreScrollView.Subheader.SetKey("STORE_GUILD_POINTS_HEADER");
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();

            StoreJumpToItemSignal.RemoveListener(OnJumpToItem);
            View.TabSelectedSignal.RemoveListener(OnTabSelected);
            RemoteDataModel.Instance.GuildChanged -= ConfigureTabs;
        }

        private void OnJumpToItem(IStaticItem obj)
        {
            // Only the gem store is searched, so a jump always ends on the gems tab.
            View.GemStoreScrollView.ScrollTo(obj);

            if(!View.GemsTab.value)
            {
                View.GemsTab.value = true;
            }
        }

        private enum StoreTabState
        {
            None,
            Noob,
            CanRestock,
        }

        private void OnTabSelected()
        {
            // Sent on every tab change; StoreContext routes it to GetGuildStoreCommand.
            GetGuildStoreSignal.Dispatch();

            if(View.GemsTab.value)
            {
                InAppNotificationManager.StoreGemsNewItems.MarkAsSeen();
                NavTopBarStateSignal.Dispatch(NavTopBarState.Items);
            }
            else if(View.RestockTab.value)
            {
                InAppNotificationManager.StoreGuildRestockNewItems.MarkAsSeen();
                NavTopBarStateSignal.Dispatch(NavTopBarState.GuildStoreRestock);
            }
            else
            {
                InAppNotificationManager.StoreGuildNewItems.MarkAsSeen();
                NavTopBarStateSignal.Dispatch(NavTopBarState.GuildStore);
            }
        }

        /// <summary>
        /// The optional sender and event arguments let this method serve both as the GuildChanged
        /// handler and as a direct call with no arguments. When the computed state matches
        /// _tabState, nothing is touched, so repeated guild updates keep the player's selected tab.
        /// </summary>
        private void ConfigureTabs(object sender = null, PropertyChangedEventArgs e = null)
        {
            if( StaticGameProp.DisableGuildStore )
            {
                View.GemsTab.value = true;
                View.TabGrid.gameObject.SetActive(false);
                View.HeaderLabel.gameObject.SetActive(true);
            }
            else
            {
                View.HeaderLabel.gameObject.SetActive(false);
                var member = RemoteDataModel.Instance.GetGuildMemberInfo();
                // A null member info and a member without the guild_store_restock permission both
                // yield Noob.
                var tabState = (member != null && member.HasPermission("guild_store_restock"))
                                   ? StoreTabState.CanRestock
                                   : StoreTabState.Noob;

                if (tabState != _tabState)
                {
                    _tabState = tabState;

                    // Noob shows the single PointsTabEnd tab in place of the points and restock
                    // pair. If either of those two was selected, the selection moves to
                    // PointsTabEnd so a visible tab stays selected.
                    if (tabState == StoreTabState.Noob)
                    {
                        // If noob, set the tabs to reflect it
                        var restockWillBeActive = View.RestockTab.value;
                        var pointsWasActive = View.PointsTab.value;

                        View.PointsTabEnd.gameObject.SetActive(true);
                        if (pointsWasActive || restockWillBeActive)
                        {
                            View.PointsTabEnd.value = true;
                        }
                        View.RestockTab.gameObject.SetActive(false);
                        View.PointsTab.gameObject.SetActive(false);
                    }
                    else
                    {
                        // This is the reverse swap: PointsTabEnd's selection is read before that
                        // tab is hidden and is handed to PointsTab.
                        var pointsEndWasActive = View.PointsTabEnd.value;

                        View.RestockTab.gameObject.SetActive(true);
                        View.PointsTab.gameObject.SetActive(true);

                        if (pointsEndWasActive)
                        {
                            View.PointsTab.value = true;
                        }
                        View.PointsTabEnd.gameObject.SetActive(false);
                    }
                    // Lays the grid out again after tabs were shown or hidden.
                    View.TabGrid.Reposition();
                }
            }

        }
    }
}
