/*
 * Builds the change-rank popup for one guild member. It adds one cell per static guild rank,
 * stacked downward in ascending Rank order, and forwards each cell's change signal through this
 * view's OnChange, so a mediator listening here hears every cell.
 */
using System;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.guild;
using UnityEngine;
using System.Collections.Generic;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.guild.popups;
using strange.extensions.signal.impl;
using System.Linq;

namespace Assets.scripts.mastermind.hol.guild.member.members
{
    public class GuildChangeRankPopupView: PopupView
    {
        [SerializeField]
        public UILabel MemberName;
        [SerializeField]
        public GameObject RankContainer;
        [SerializeField]
        public UnityEngine.GameObject RankPrefab;

        /// <summary>
        /// Member whose rank is being edited; the mediator reads it when a rank is chosen.
        /// </summary>
        internal GuildMember GuildMember;

        internal Signal<IStaticGuildRank, bool> OnChange = new Signal<IStaticGuildRank, bool>();
        public void Populate(GuildMember guildMember) {
            GuildMember = guildMember;
            GuildMember player = RemoteDataModel.Instance.GetGuildMemberInfo();
            MemberName.text = guildMember.GetMemberName();

            // The predicate accepts every static rank; the ascending sort places the lowest Rank
            // number first.
            List<IStaticGuildRank> ranks = StaticDataModel.Instance.GetWhere<IStaticGuildRank>(x => true);
            ranks.Sort(delegate(IStaticGuildRank x, IStaticGuildRank y) {
                return x.Rank - y.Rank;
            });

            IStaticGuildRank lastRank = ranks.Last();

            // Running vertical offset. Each cell goes at yPos, then yPos moves down past that
            // cell's divider plus 15 units. For example, a divider at local y -80 moves yPos from
            // 0 to -95.
            int yPos = 0;
            foreach (IStaticGuildRank rank in ranks)
            {
                UnityEngine.GameObject curCell = NGUITools.AddChild(RankContainer, RankPrefab);
                GuildChangeRankCellView cv = curCell.GetComponent<GuildChangeRankCellView>();
                cv.Populate(rank, guildMember, player);
                cv.OnChange.AddListener(OnChange.Dispatch);
                UIWidget widget = cv.GetComponent<UIWidget>();
                WidgetUtil.SetYPos(widget.gameObject, yPos);
                // Anchors are refreshed first so the divider position read on the next line is
                // current.
                cv.Line.GetComponent<UIWidget>().ResetAndUpdateAnchors();
                yPos += (int)cv.Line.transform.localPosition.y - 15;

                // The final cell shows no divider beneath it.
                if (rank == lastRank) {
                    cv.Line.SetActive(false);
                }
            }
        }
    }
}
