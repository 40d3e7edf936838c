/*
 * Mediator for one "how to get" row. A tap looks up the row's source type in a table and
 * deep-links to that source. Each handler first dismisses the HowToGetView popup. It then opens
 * the store at an item, opens the IAP popup scrolled to an offer, opens the world map at a
 * dungeon, or opens events at a leaderboard.
 */
using strange.extensions.mediation.impl;
using mastermind.hol.main;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.item;
using System;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.iap;
using Assets.scripts.mastermind.hol.iap;
using mastermind.hol.gamedata.models.leaderboard;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.popups.howtoget
{
    public class HowToGetCellMediator : Mediator
    {
        /// <summary>
        /// Maps each HowToGetType to a handler. The mediator is passed in as a parameter because a
        /// field initializer cannot refer to this. Adding a source type needs an entry here and a
        /// DeepLink method. A type with no entry makes the lookup in OnButtonClick throw
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<HowToGetType, Action<HowToGetCellMediator, IHowToGetDisplayModel>> _actions = new Dictionary<HowToGetType, Action<HowToGetCellMediator, IHowToGetDisplayModel>>
        {
            {HowToGetType.Dungeon, (x,y) => x.DeepLinkDungeon(y.Dungeon) }, 
            {HowToGetType.Item, (x,y) => x.DeepLinkItem(y.Item) },
            {HowToGetType.Iap, (x,y) => x.DeepLinkIap(y.Iap) },
            {HowToGetType.Leaderboard, (x,y) => x.DeepLinkLeaderboard(y.Leaderboard) },
        };

        [Inject]
        public HowToGetCellView View { get; set; }

        [Inject]
        public DeepLinkDungeonSignal DeepLinkDungeonSignal { get; set; }

        [Inject]
        public LoadEventsSignal LoadEventsSignal { get; set; }

        [Inject]
        public LoadStoreSignal LoadStoreSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister ()
        {
            base.OnRegister ();

            EventDelegate.Add (View.Button.onClick, OnButtonClick);
        }

        public override void OnRemove ()
        {
            base.OnRemove ();

            EventDelegate.Remove (View.Button.onClick, OnButtonClick);
        }

        void OnButtonClick ()
        {
            // The type comes from the static model and the payload from the display model. For
            // example, type Dungeon calls DeepLinkDungeon with View.Model.Dungeon.
            _actions[View.Model.StaticModel.Type].Invoke(this, View.Model);
        }

        void DeepLinkItem (IStaticItem item)
        {
            PopupManager.DismissPopup<HowToGetView> ();
            LoadStoreSignal.Dispatch(new LoadStoreSignalParams
                {                    
                    StaticItem = item,
                });
        }

        void DeepLinkIap (IStaticIap iap)
        {
            PopupManager.DismissPopup<HowToGetView> ();
            // The store popup is loaded fresh after the how-to-get popup closes, then scrolled so
            // the requested offer is in view.
            var iapView = PopupManager.LoadPopup<IapPopupView>(Popups.Iap);
            iapView.ScrollTo(iap);
        }

        void DeepLinkDungeon (IStaticDungeon dungeon)
        {
            PopupManager.DismissPopup<HowToGetView> ();

            // Dungeon deep links carry their target in LoadWorldMapSignalParams.
            DeepLinkDungeonSignal.Dispatch(new LoadWorldMapSignalParams
                {
                    StaticDungeon = dungeon
                });
        }

        void DeepLinkLeaderboard (IStaticLeaderboard leaderboard)
        {
            PopupManager.DismissPopup<HowToGetView> ();

            LoadEventsSignal.Dispatch (new LoadEventsSignalParams {StaticLeaderboard = leaderboard});
        }
    }
}
