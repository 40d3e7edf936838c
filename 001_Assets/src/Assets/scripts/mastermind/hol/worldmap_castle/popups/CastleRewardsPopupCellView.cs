/*
 * One row in the rewards scroll list. It keeps the reward it shows and fills a coin icon and label
 * with the reward's Score.
 */
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.common.view;
using Assets.Plugins.mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    public class CastleRewardsPopupCellView : View, IGenericScrollViewCell
    {
        [SerializeField] public UIButton ClaimButton;
        [SerializeField] public RewardIconLabelView RewardView;
        internal KohPlayerReward KohPlayerReward { get; set;}

        public void Populate<T>(int rank, T item) where T : IHolModel
        {
            // The generic item is cast with "as", so the row stores null when the item is not a
            // KohPlayerReward.
            KohPlayerReward = item as KohPlayerReward;
            RewardView.Populate(CurrencyType.Coin, ( KohPlayerReward).Score);
        }
    }
}
