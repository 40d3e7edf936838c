/*
 * Shows the rankings from a raid boss list model in a scroll list. A no-data label appears when
 * the list has no active rows.
 */
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.popups
{
    public class RaidbossRankingsPopupView : GenericScrollView<RaidbossRankingsPopupCellView, IRaidBossRankingDisplayModel>
    {
        [SerializeField]
        public UILabel NoDataLabel;

        public void Populate(IRaidBossListDisplayModel model)
        {
            if (model != null)
            {
                Populate(model.Rankings);    
            }

            // When the model is null, Populate is skipped, so ActiveCount reflects whatever rows
            // were shown before.
            NoDataLabel.gameObject.SetActive(ActiveCount == 0);
        }
    }
}
