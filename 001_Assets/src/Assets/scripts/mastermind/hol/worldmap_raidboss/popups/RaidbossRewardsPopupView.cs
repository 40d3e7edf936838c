/*
 * Shows the claimable rewards of a raid boss list model in a scroll list. A no-data label appears
 * when no rows are shown.
 */
using System.Linq;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.popups
{
    public class RaidbossRewardsPopupView : GenericScrollView<RaidbossRewardsPopupCellView, IRaidBossRewardDisplayModel>
    {
        [SerializeField]
        public UILabel NoDataLabel;

        public void Populate(IRaidBossListDisplayModel model)
        {
            if (model != null)
            {
                // Keeps only claimable rows, which drops the placeholder entries for battles that
                // are not yet complete.
                Populate(model.Rewards.Where(x => x.IsClaimable));
            }

            // When the model is null nothing is repopulated, so the label follows whatever rows
            // were shown before.
            NoDataLabel.gameObject.SetActive(ActiveCount == 0);
        }
    }
}
