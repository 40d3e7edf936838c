/*
 * Runs the castle world map HUD. On register it sets up the node view camera, the report and
 * reward notification badges, the button handlers and the castle-change handler, then fills the
 * labels. Activation starts castle polling on RemoteCastleModel and deactivation stops it, so
 * polling only runs while the map is active. The HUD labels are refreshed whenever the castles
 * change. The time-remaining label is recomputed each frame from the current time. The three
 * buttons only dispatch signals: rewards, reports and rankings.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_castle.commands;
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using mastermind.core.util;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_castle
{
    public class WorldMapCastleMediator : WorldMapMediator
    {
        #region Injected Properties

        [Inject] public WorldMapCastleView View { get; set; }

        [Inject] public IPopupManager PopupManager { get; set; }

        [Inject] public IRemoteCastleModel RemoteCastleModel { get; set; }

        [Inject] public IStaticDataModel StaticDataModel { get; set; }

        [Inject] public ShowKohRewardsPopupSignal ShowKohRewardsPopupSignal { get; set; }

        [Inject] public ShowKohReportsPopupSignal ShowKohReportsPopupSignal { get; set; }

        [Inject] public ShowKohRankingsSignal ShowKohRankingsSignal { get; set; }

        #endregion

        protected override GameObject ViewGameObject
        {
            get { return View.gameObject; }
        }

        /// <summary>
        /// Supplies the view's vignette object to the WorldMapMediator base.
        /// </summary>
        protected override GameObject ViewVignette
        {
            get { return View.VignetteTexture; }
        }

        #region GameObject Lifecycle

        public override void OnRegister()
        {
            base.OnRegister();

            // The node view needs the Camera component found on the castle view's camera object.
            View.NodeView.Initialize(View.CameraView.GetComponent<Camera>());

            View.NewReportNotification.RegisterInAppNotification(global::mastermind.hol.gamedata.models.notifications.InAppNotificationManager.CastlesReports);
            View.NewRewardsNotification.RegisterInAppNotification(global::mastermind.hol.gamedata.models.notifications.InAppNotificationManager.CastlesKohRewards);

            // Castle changes refresh only the HUD labels; the time label is handled in Update.
            RemoteCastleModel.CastlesChanged += OnKohCastlesUpdated;

            EventDelegate.Add(View.RewardsButton.onClick, OnRewardsTapped);
            EventDelegate.Add(View.ReportsButton.onClick, OnReportsTapped);
            EventDelegate.Add(View.RankingsButton.onClick, OnRankingsTapped);

            // Fills the labels at once instead of waiting for the first castle change or the first
            // frame.
            UpdateHud();
            UpdateLimitedTimeLabel();
        }

        public override void OnRemove()
        {
            RemoteCastleModel.CastlesChanged -= OnKohCastlesUpdated;

            EventDelegate.Remove(View.RewardsButton.onClick, OnRewardsTapped);
            EventDelegate.Remove(View.ReportsButton.onClick, OnReportsTapped);
            EventDelegate.Remove(View.RankingsButton.onClick, OnRankingsTapped);

            base.OnRemove();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Polling is started here and stopped in OnDeactivate, so the two calls must stay
            // paired.
            RemoteCastleModel.StartPollForCastle();

            UpdateHud();
            UpdateLimitedTimeLabel();
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();

            RemoteCastleModel.StopPollForCastle();
        }

        private void OnRankingsTapped()
        {
            ShowKohRankingsSignal.Dispatch();
        }

        private void OnReportsTapped()
        {
            ShowKohReportsPopupSignal.Dispatch();
        }

        private void OnRewardsTapped()
        {
            ShowKohRewardsPopupSignal.Dispatch();
        }

        #endregion

        #region Data Updaters

        private void OnKohCastlesUpdated(object sender, System.EventArgs e)
        {
            UpdateHud();
        }

        private void UpdateHud()
        {
            // Update Labels
            View.WorldMapLocationLabel.SetKey(RemoteCastleModel.GetCastleWorldName());
            // The count is formatted first and then passed as the argument of the
            // CASTLE_OWNED_COUNT localization key.
            View.CastlesOwnedLabel.SetKey("CASTLE_OWNED_COUNT", new[] { NumberFormatter.Format(RemoteCastleModel.GetOwnedCastleCount()) });
            View.RewardRateLabel.SetKey("CASTLE_REWARD_PER_MIN", new[] { NumberFormatter.Format(RemoteCastleModel.GetCastleRewardRate()) });
            // The rankings button is shown only when the KOH type is Guild.
            View.RankingsButton.gameObject.SetActive(RemoteCastleModel.GetKohType() == CastleType.Guild);

        }

        /// <summary>
        /// As a Unity message, Update is called every frame while the component is enabled, so the
        /// label tracks MmDateTime.Now.
        /// </summary>
        private void Update()
        {
            UpdateLimitedTimeLabel();
        }

        private void UpdateLimitedTimeLabel()
        {
            View.LimitedTimeLabel.text = RemoteCastleModel.GetTimeRemainingForKoh(MmDateTime.Now);
        }

        #endregion

    }
}
