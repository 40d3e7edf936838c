/*
 * Fills one ranking row of the scroll list from a ranking display model: rank index, member name
 * and formatted damage. The model is kept so that the row's mediator can open that member's info
 * when the row is clicked.
 */
using System;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.popups
{
    public class RaidbossRankingsPopupCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public UILabel IndexLabel;

        [SerializeField]
        public UILabel NameLabel;

        [SerializeField]
        public UILabel AmountLabel;

        [SerializeField]
        public UIButton Button;

        internal IRaidBossRankingDisplayModel Model;

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            // The item is cast with as, so the following lines expect a ranking display model.
            Model = item as IRaidBossRankingDisplayModel;
            // The index is shown as passed, followed by a dot; for example, 3 becomes "3.".
            IndexLabel.text = String.Format("{0}.", index);
            NameLabel.text = Model.GuildMember.MemberName;
            AmountLabel.text = NumberFormatter.Format(Model.DamageContribution.Damage);
        }
    }
}
