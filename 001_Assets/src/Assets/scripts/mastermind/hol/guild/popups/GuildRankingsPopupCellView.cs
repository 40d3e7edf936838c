/*
 * One row of the guild rankings list, showing position, member name and formatted damage. It keeps
 * its model for the mediator's click handler.
 */
using UnityEngine;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.guild.models;
using mastermind.hol.gamedata.models.common;
using strange.extensions.mediation.impl;
using mastermind.hol.gamedata.util;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    public class GuildRankingsPopupCellView: View, IGenericScrollViewCell
    {
        [SerializeField]
        public UILabel IndexLabel;
        [SerializeField]
        public UILabel NameLabel;
        [SerializeField]
        public UILabel AmountLabel;
        [SerializeField]
        public UIButton Button;

        internal IGuildRankingDisplayModel Model;

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            // The item is read as a ranking display model, and the labels below read it directly.
            Model = item as IGuildRankingDisplayModel;
            // Shows the index exactly as passed in, followed by a period; for example, index 3
            // reads "3.".
            IndexLabel.text = string.Format("{0}.", index);
            NameLabel.text = Model.GuildMember.MemberName;
            AmountLabel.text = NumberFormatter.Format(Model.Damage);
        }
    }
}
