/*
 * A scroll list of player rewards. It adds a label that is shown when there is nothing to list.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.common.view;
using Assets.Plugins.mastermind.gamedata.models.castles;
using UnityEngine;
using Assets.scripts.mastermind.UI.wraptest;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    public class CastleRewardsPopupView : GenericScrollView<CastleRewardsPopupCellView, KohPlayerReward>
    {
        [SerializeField] public UILabel NoDataLabel;

        public void Populate(List<KohPlayerReward> rewards)
        {
            base.Populate(rewards);
            // The label is shown for both a null list and an empty list. Otherwise it is hidden.
            NoDataLabel.gameObject.SetActive(rewards == null || rewards.Count == 0);
        }
    }
}
