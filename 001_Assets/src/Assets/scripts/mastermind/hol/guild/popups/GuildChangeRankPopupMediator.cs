/*
 * Acts on rank choices made in the change-rank popup. Choosing rank 1 swaps this popup for the
 * leader change confirmation; any other new rank is sent to the server straight away.
 */
using strange.extensions.mediation.impl;
using mastermind.hol.gamedata.models.guild;
using Assets.scripts.mastermind.hol.guild.member.members;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using mastermind.core.util;


namespace Assets.scripts.mastermind.hol.guild.popups {
    internal class GuildChangeRankPopupMediator : Mediator
    {
        [Inject]
        public GuildChangeRankPopupView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            View.OnChange.AddListener(OnRankChange);
        }

        public override void OnRemove()
        {
            View.OnChange.RemoveListener(OnRankChange);
        }

        private void OnRankChange(IStaticGuildRank newRank, bool enabled)
        {
            // Unchecks are ignored, and so is picking the rank the member already holds.
            if (enabled && View.GuildMember.RankId != newRank.Rank)
            {
                // Rank 1 goes through a separate confirmation: this popup closes first, then the
                // confirmation is loaded and given the same member.
                if (newRank.Rank == 1)
                {
                    OnClose();
                    GuildChangeLeaderPopupView view = PopupManager.LoadPopup<GuildChangeLeaderPopupView>(Popups.GuildChangeLeader);
                    view.Populate(View.GuildMember);
                }
                else {
                    // This popup stays open after a change to any rank other than 1.
                    Logger.Log("Changed Rank of {0} of {1} to {2}", View.GuildMember.MemberId, newRank.Rank, enabled);
                    GuildChangeRankServerCommand changeRankCommand = new GuildChangeRankServerCommand(null, View.GuildMember.MemberId, newRank.Rank);
                    changeRankCommand.StartRequest();
                }
            }
        }

        private void OnClose()
        {
            PopupManager.DismissPopup<GuildChangeRankPopupView>();
        }
    }
}
