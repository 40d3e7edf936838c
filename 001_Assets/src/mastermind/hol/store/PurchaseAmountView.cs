/*
 * A popup for choosing how many of an item to buy with gems or guild currency. LoadItem sets the
 * item and purchase type, picks the icon and shows the matching buy button. It also derives a
 * slider ceiling from what the player can afford, capped by a game property and by the item's
 * maximum duration. GetAmount maps the slider position to an amount, OnAmountChange redraws the
 * amount and cost, and Update redraws the resulting duration each frame for timed items.
 */
using System;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.vip;
using Assets.scripts.mastermind.hol.vip.prefabs;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.util;
using UnityEngine;
using Logger = mastermind.core.util.Logger;

namespace mastermind.hol.store
{
    public class PurchaseAmountView : PopupView
    {
        [SerializeField]
        public MMAsyncSprite Icon;

        [SerializeField]
        public UISlider Slider;

        [SerializeField]
        public UILabel Amount;

        [SerializeField]
        public UIButton GemBuyButton;

        [SerializeField]
        public UILabel GemCost;

        [SerializeField]
        public UIButton GuildItemButton;

        [SerializeField]
        public UILabel GuildItemCost;

        [SerializeField]
        public UILabel DurationLabel;

        [SerializeField]
        public VipIconBehavior VipIcon;

        internal IStaticItem Item;
        internal PurchaseType PurchaseType;

        /// <summary>
        /// The largest count beyond one that the slider can add; set by LoadItem.
        /// </summary>
        private long _maxAmount;

        public int GetAmount()
        {
            // A slider value of 0 gives 1, and 1 gives _maxAmount + 1. With _maxAmount 9 and the
            // slider at 0.3, RoundToInt(2.7) is 3, giving 4.
            return Mathf.RoundToInt(Slider.value * _maxAmount) + 1;
        }

        public void LoadItem(IStaticItem item, IRemoteDataModel playerData, PurchaseType purchaseType)
        {
            PurchaseType = purchaseType;
            Item = item;

            if(item.Type == ItemType.VipToken)
            {
                Icon.gameObject.SetActive(false);
                VipIcon.gameObject.SetActive(true);
                VipIcon.Populate(RemoteDataModel.Instance.Player, VipIconSize.Home);
            }
            else
            {
                Icon.gameObject.SetActive(true);
                Icon.PopulateAsyncSprite(item.DisplayIcon);
                VipIcon.gameObject.SetActive(false);
            }

            GemBuyButton.gameObject.SetActive(purchaseType == PurchaseType.StoreItem);
            GuildItemButton.gameObject.SetActive(purchaseType == PurchaseType.GuildItem);
            DurationLabel.gameObject.SetActive(item.DurationHours > 0 || item.VipModeDurationHours > 0);
            
            if(PurchaseType == PurchaseType.StoreItem)
            {
                var playerGems = playerData.Player.HardCurrency;
                // The minus one offsets the +1 in GetAmount, so the full slider buys exactly what
                // the gems cover. For example, 1000 gems at a cost of 100 gives floor(10) - 1 = 9,
                // so the top of the slider buys 10.
                _maxAmount = (long) Math.Min(Math.Floor((playerGems / (double) Item.GetStoreCost())) - 1, StaticGameProp.MaxHardCurrencySliderAmount);
            }
            else if(PurchaseType == PurchaseType.GuildItem)
            {
                var playerGuildGems = playerData.Player.PersonalGuildCurrency;
                _maxAmount = (long) Math.Min(Math.Floor((playerGuildGems / (double) Item.GetGuildStoreCost())) - 1, StaticGameProp.MaxHardCurrencySliderAmount);
            }
            else
            {
                Logger.Error("Unknown Purchase type " + PurchaseType.ToString());
            }

            if(item.DurationHours > 0 && item.MaxDurationHours > 0)
            {
                // Keeps the bought time within the item's maximum. With MaxDurationHours 72 and
                // DurationHours 24, _maxAmount is capped at 2, so at most 3 can be bought.
                _maxAmount = Math.Min(_maxAmount, (long) Math.Floor(item.MaxDurationHours / item.DurationHours) - 1);
            }
            
            // Resets to one unit for each newly loaded item and redraws the labels right away.
            Slider.value = 0;
            OnAmountChange();
        }

        public void OnAmountChange()
        {
            var amount = GetAmount();
            Amount.text = NumberFormatter.Format(amount);
            if (PurchaseType == PurchaseType.StoreItem)
            {
                GemCost.text = NumberFormatter.Format(Item.GetStoreCost() * amount);
            }
            else if (PurchaseType == PurchaseType.GuildItem)
            {
                GuildItemCost.text = NumberFormatter.Format(Item.GetGuildStoreCost() * amount);
            }
            else
            {
                Logger.Error("Unknown Purchase type " + PurchaseType.ToString());
            }
        }

        protected override void Update()
        {
            base.Update();

            // Cap the display
            if(DurationLabel.gameObject.activeSelf)
            {
                // Both values are passed to TimeSpan.FromHours below. With no maximum,
                // double.MaxValue leaves the added time uncapped.
                var maxSeconds = Item.MaxDurationHours > 0 ? Item.MaxDurationHours : double.MaxValue;
                var seconds = Item.VipModeDurationHours > 0 ? Item.VipModeDurationHours : Item.DurationHours;
                // The starting time is what the player already has. For VIP-mode items it is the
                // seconds until VipModeEndTime, floored at zero; otherwise it is the remaining
                // time of the player's matching active item.
                var playerTime = Item.VipModeDurationHours > 0 ? TimeSpan.FromSeconds((Math.Max(0, RemoteDataModel.Instance.Player.VipModeEndTime - MmDateTime.Now.UnixTime)))
                    : GetTimeSpanRemaining(Item);
                // With DurationHours 24, amount 3 and MaxDurationHours 48, min(48, 72) adds 48
                // hours to the remaining time.
                DurationLabel.text = DateTimeFormatter.FormatTimeSpan(playerTime + TimeSpan.FromHours(Math.Min(maxSeconds, seconds * GetAmount())));
            }
        }

        private static TimeSpan GetTimeSpanRemaining(IStaticItem item)
        {
            var playerItems = RemoteDataModel.Instance.PlayerItemList;
            if(playerItems != null && playerItems.Items != null)
            {
                // Matches by static id. A missing or inactive item, or a missing item list, yields
                // zero.
                var playerItem = playerItems.Items.Find(x => x.StaticId == item.Id);
                if(playerItem != null && playerItem.IsActive(MmDateTime.Now.UnixTime))
                {
                    return playerItem.GetTimeRemaining();
                }
            }
            return TimeSpan.Zero;
        }
    }
}
