/*
 * Sends a quest-reward claim for the injected goal's id to the server and keeps the command
 * retained until the server callback arrives.
 */
using Assets.scripts.mastermind.hol.net;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.net;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.events.commands
{
    public class ClaimGoalRewardCommand : Command
    {
        [Inject]
        public IStaticGoal StaticGoal { get; set; }

        public override void Execute()
        {
            Retain();
            new ClaimQuestRewardsServerCommand(OnClaimComplete, StaticGoal.Id).StartRequest();
        }

        private void OnClaimComplete(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashinfo)
        {
            // Release runs on any reply, so the command ends whatever the outcome; the result list
            // and flash info are not read.
            Release();
        }
    }
}
