/*
 * Popup that shows the costs and countdowns for refreshing player harvesters and the harvester
 * battle list. Costs are read from the player's static level each time the view is enabled. The
 * countdown labels are rebuilt every frame in Update from the model's next-refresh times, stored
 * as seconds since the epoch.
 */
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.hol.gamedata.util;
using System;
using UnityEngine;

namespace mastermind.hol.worldmap_harvester.views
{
    public class HarvesterRefreshView : PopupView
    {
        [SerializeField] public UILabel RefreshHarvestersDescriptionLabel;
        [SerializeField] public UILabel RefreshHarvesterBattlesDescriptionLabel;
        [SerializeField] public UILabel PurchaseRefreshDescriptionLabel;

        [SerializeField] public UIButton RefreshPlayerHarvestersButton;
        [SerializeField] public UILabel RefreshPlayerHarvesterCost;
        [SerializeField] public UIButton RefreshHarvesterBattlesButton;
        [SerializeField] public UILabel RefreshHarvesterBattleCost;

        protected override void OnEnable()
        {
            base.OnEnable();

            // Set only in OnEnable, so a cost change while the popup stays open is not shown until
            // it is enabled again.
            RefreshPlayerHarvesterCost.text = NumberFormatter.Format(hol.gamedata.models.RemoteDataModel.Instance.Player.StaticPlayerLevel.HarvesterRefreshCost.Amount);
            RefreshHarvesterBattleCost.text = NumberFormatter.Format(hol.gamedata.models.RemoteDataModel.Instance.Player.StaticPlayerLevel.HarvesterBattleListRefreshCost.Amount);
        }

        protected override void Update()
        {
            // The cast drops fractional seconds, so the countdowns tick in whole seconds.
            var currentTimeSeconds = (int)MmDateTime.Now.SecondsSinceEpoch();
            // The span is the next-refresh time minus now; for example, 1000 minus 940 gives 60
            // seconds. After the refresh time passes, the span is negative, and its text depends
            // on DateTimeFormatter.
            var startHarvesterRefreshTimeSpan = new TimeSpan(0, 0, 0, gamedata.models.RemoteDataModel.Instance.PlayerHarvesterList.NextRefreshTime - currentTimeSeconds);
            var attackHarvesterBattlesRefreshTimeSpan = new TimeSpan(0, 0, 0, gamedata.models.RemoteDataModel.Instance.PlayerHarvesterPvpMatchList.BattleListNextRefreshTime - currentTimeSeconds);
            
            RefreshHarvestersDescriptionLabel.SetKey("MINES_REFRESH_LABEL", DateTimeFormatter.FormatTimeSpan(startHarvesterRefreshTimeSpan));
            RefreshHarvesterBattlesDescriptionLabel.SetKey("ENEMY_MINES_REFRESH_LABEL", DateTimeFormatter.FormatTimeSpan(attackHarvesterBattlesRefreshTimeSpan));

            // Fixed key with no arguments, set every frame along with the countdown labels.
            PurchaseRefreshDescriptionLabel.SetKey("BUY_HARVESTER_REFRESH_LABEL");

            base.Update();
        }
    }
}
