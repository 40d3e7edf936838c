/*
 * Shows the VIP popup: a scrolling list of VIP level cells, the player's VIP badge, an XP bar
 * toward the next level, the ticket cost and the time left on active VIP. Populate builds one cell
 * model per level and sets the one-off fields. Once it has stored the player, Update refreshes the
 * Activate label and the countdown every frame. VipTicketItem is kept for the mediator's Activate
 * handler.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.gamedata.models.vip_level;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.util;

namespace Assets.scripts.mastermind.hol.vip.prefabs
{
    public class VipPopupView : GenericScrollView<VipPopupCellView, IVipPopupCellModel>
    {
        [UnityEngine.SerializeField]
        public VipIconBehavior VipIcon;
        [UnityEngine.SerializeField]
        public HolProgressBar ProgressBar;
        [UnityEngine.SerializeField]
        public UILabel ProgressBarLabel;
        [UnityEngine.SerializeField]
        public UIButton ProgressBarButton;
        [UnityEngine.SerializeField]
        public UIButton ActivateButton;
        [UnityEngine.SerializeField]
        public UILabel ActivateButtonLabel;
        [UnityEngine.SerializeField]
        public UILabel ActivateButtonCostLabel;
        [UnityEngine.SerializeField]
        public UILabel VipDuration;

        internal IStaticItem VipTicketItem;

        private Player _player;
        /// <summary>
        /// Static, so the highest level is looked up once and then shared by every instance.
        /// </summary>
        private static IStaticVipLevel _maxVipLevel;

        public void Populate(Player player, List<IStaticVipLevel> vipLevels, IStaticItem vipTicketItem)
        {
            Populate(vipLevels.Select<IStaticVipLevel, IVipPopupCellModel>(vipLevel => new VipPopupCellModel
            {
                StaticVipLevel = vipLevel,
                Player = player
            }));

            _player = player;
            if (_maxVipLevel == null)
            {
                // All levels, including 0, are ordered by Level, and the last one is the top
                // level.
                _maxVipLevel = StaticDataModel.Instance.GetWhere<IStaticVipLevel>(x => true)
                    .OrderBy(x => x.Level).Last();
            }

            VipTicketItem = vipTicketItem;

            VipIcon.Populate(player, VipIconSize.Popups);
            // Below the top level the bar shows progress within the current level, so 250 of 1000
            // XP gives 0.25 and "250/1000". At the top the bar is full, labelled MAX_LABEL, and
            // the buy-XP button is hidden.
            if (player.VipLevel < _maxVipLevel.Level)
            {
                var xp = player.VipXpForVipLevel;
                var total = player.TotalVipXpForVipLevel;
                ProgressBar.SetPercent(xp / (float) total);
                ProgressBarLabel.text = string.Format("{0}/{1}", xp, total);
                ProgressBarButton.gameObject.SetActive(true);
            }
            else
            {
                ProgressBar.SetPercent(1f);
                ProgressBarLabel.text = LocalizationModel.Instance.Get("MAX_LABEL");
                ProgressBarButton.gameObject.SetActive(false);
            }

            ActivateButtonCostLabel.text = NumberFormatter.Format(vipTicketItem.GetStoreCost());

            UpdatePlayer();
        }

        public void ScrollToItem(IStaticVipLevel staticVipLevel)
        {
            // Cells are matched by Level number, not by reference, and every match is scrolled to.
            foreach (var cellView in CellViews)
            {
                if (cellView.Model.StaticVipLevel.Level == staticVipLevel.Level)
                {
                    base.ScrollToItem(cellView.Model);
                }
            }
        }

        protected override void Update()
        {
            base.Update();
            // _player is null until Populate has run, so nothing updates before then.
            if (_player != null)
            {
                UpdatePlayer();
            }
        }

        private void UpdatePlayer()
        {
            if (_player.IsVip())
            {
                ActivateButtonLabel.SetKey("VIP_ADD_TIME");
                VipDuration.gameObject.SetActive(true);
                // The remaining time is VipModeEndTime minus the current Unix time, in seconds.
                VipDuration.text = DateTimeFormatter.FormatTimeSpan(
                        System.TimeSpan.FromSeconds(_player.VipModeEndTime - MmDateTime.Now.UnixTime), true)
                    ;
            }
            else
            {
                VipDuration.gameObject.SetActive(false);
                ActivateButtonLabel.SetKey("VIP_ACTIVATE");
            }
        }
    }
}
