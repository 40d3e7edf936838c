/*
 * Guild rankings scroll list with a header label and a label that appears when nothing is listed.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.guild.popups;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.guild.models;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    public class GuildRankingsPopupView: GenericScrollView<GuildRankingsPopupCellView, IGuildRankingDisplayModel>
    {
        [SerializeField]
        public UILabel GuildRankingsHeaderLabel;

        [SerializeField]
        public UILabel NoDataLabel;

        public void Populate(List<IGuildRankingDisplayModel> models) {
            base.Populate(models);

            // Checked after the base fill, so ActiveCount reflects the new list; zero active cells
            // shows the no-data label.
            NoDataLabel.gameObject.SetActive(ActiveCount == 0);
        }
    }
}
