/*
 * Drives the VIP popup: on registration and on every player change it refills the view with all
 * VIP levels above 0, the VIP ticket item and the player, then scrolls to the player's current
 * level. The Activate button sends the ticket to the buy-item flow, and the progress bar button
 * deep-links to the VIP XP store and closes the popup. The button and PlayerChanged hookups made
 * in OnRegister are undone in OnRemove.
 */
using System;
using System.ComponentModel;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.commands;
using Assets.scripts.mastermind.hol.main;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.vip;
using mastermind.gamedata.models.vip_level;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.error;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using strange.extensions.mediation.impl;
using System.Linq;

namespace Assets.scripts.mastermind.hol.vip.prefabs
{
    public class VipPopupMediator : Mediator
    {
        /// <summary>
        /// Static caches passed to GetWhere and shared by every instance of this mediator.
        /// </summary>
        private static readonly ModelValueListCache<IStaticVipLevel> _vipCacheValues =
            new ModelValueListCache<IStaticVipLevel>();

        private static readonly ModelValueListCache<IStaticItem> _vipTicketCacheValues =
            new ModelValueListCache<IStaticItem>();

        [Inject]
        public VipPopupView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public BuyItemSelectorSignal BuyItemSelectorSignal { get; set; }

        [Inject]
        public DeepLinkButtonSignal DeepLinkButtonSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.ActivateButton.onClick, OnActivateClick);
            EventDelegate.Add(View.ProgressBarButton.onClick, OnProgressBarClick);

            RemoteDataModel.Instance.PlayerChanged += OnPlayerChanged;
            // Called once by hand so the view is filled before the first PlayerChanged event
            // arrives.
            OnPlayerChanged();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.ActivateButton.onClick, OnActivateClick);
            EventDelegate.Remove(View.ProgressBarButton.onClick, OnProgressBarClick);

            RemoteDataModel.Instance.PlayerChanged -= OnPlayerChanged;
        }

        /// <summary>
        /// The optional parameters let this serve both as the PlayerChanged handler and as a plain
        /// call.
        /// </summary>
        private void OnPlayerChanged(object sender = null, PropertyChangedEventArgs e = null)
        {
            // Level 0 is left out of the list, and only the first item of type VipTicket is used.
            View.Populate(RemoteDataModel.Instance.Player,
                StaticDataModel.Instance.GetWhere<IStaticVipLevel>(x => x.Level > 0, _vipCacheValues),
                StaticDataModel.Instance.GetWhere<IStaticItem>(x => x.Type == (int)ItemType.VipTicket, _vipTicketCacheValues).FirstOrDefault());

            View.ScrollToItem(RemoteDataModel.Instance.Player.StaticVipLevel);
        }

        private void OnActivateClick()
        {
            BuyItemSelectorSignal.Dispatch(View.VipTicketItem);
        }

        private void OnProgressBarClick()
        {
            DeepLinkButtonSignal.Dispatch(ButtonFunction.BuyVipXp,
                StaticGameProp.VipXpStoreItemId);
            PopupManager.DismissPopup<VipPopupView>();
        }
    }
}
