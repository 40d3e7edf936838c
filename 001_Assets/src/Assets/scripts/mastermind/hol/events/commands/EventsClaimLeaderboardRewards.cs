/*
 * Claims the leaderboard rewards of the injected main event by its remote leaderboard name, and on
 * success marks them as claimed on the local model.
 */
using Assets.scripts.mastermind.hol.net;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.net;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.events.commands
{
    public class EventsClaimLeaderboardRewards : Command
    {
        [Inject]
        public IMainEventDisplayModel MainEvent { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive across the asynchronous request; OnClaimComplete
            // releases it whether or not the claim succeeded.
            Retain();
            new LeaderboardClaimRewardServerCommand(OnClaimComplete, MainEvent.RemoteInfo.LbName).StartRequest();
        }

        private void OnClaimComplete(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashinfo)
        {
            if (success)
            {
                MainEvent.MarkLbAsClaimedLocally();
            }
            Release();
        }
    }
}
