/*
 * Rebuilds the daily-reward table. It removes the existing children and instantiates one widget
 * prefab per goal in display order. When VIP is enabled, it appends the VIP button after the
 * goals, then lays out the table again.
 */
using System.Linq;
using Assets.scripts.mastermind.hol.util;
using mastermind.hol.gamedata.models.goal;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.home
{
    using global::mastermind.hol.gamedata.models.property;

    public class HomeView : View
    {
        [SerializeField] public UITable DailyRewardTable;

        public void PopulateDailyRewardGoals(System.Collections.Generic.List<PlayerGoal> playerGoals)
        {
            // Clearing first means each call replaces the widgets rather than adding to them.
            WidgetUtil.ClearChildren(DailyRewardTable.gameObject);
            playerGoals = playerGoals.OrderBy(playerGoal => playerGoal.StaticGoal.HomeDisplayOrder).ToList();
            // The prefab is loaded once and reused for every goal in the loop.
            var dailyRewardView = (GameObject)Resources.Load("scenes/home/DailyRewardView");
            foreach (var playerGoal in playerGoals)
            {
                var go = NGUITools.AddChild(DailyRewardTable.gameObject, dailyRewardView);
                var dailyRewardWidget = go.GetComponent<DailyRewardView>();
                dailyRewardWidget.Populate(playerGoal);
            }

            // The VIP button is added after all goal widgets, so it comes last among the table's
            // children.
            if (StaticGameProp.EnableVip)
            {
                var vipHomeButtonView = (GameObject)Resources.Load("scenes/home/VipHomeButton");
                NGUITools.AddChild(DailyRewardTable.gameObject, vipHomeButtonView);
            }

            // Lays out the children just added so the table reflects the new set.
            DailyRewardTable.Reposition();
        }
    }
}
