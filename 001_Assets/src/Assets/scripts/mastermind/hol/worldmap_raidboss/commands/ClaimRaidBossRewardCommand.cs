/*
 * Claims one raid boss battle reward by sending the dungeon's static id and the reward's unique id
 * to the server. Retain keeps the command alive until the reply arrives. The callback releases it
 * whatever the outcome and ignores the results.
 */
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.net;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.commands
{
    class ClaimRaidBossRewardCommand : Command
    {
        [Inject]
        public IRaidBossRewardDisplayModel RewardModel { get; set; }

        override public void Execute()
        {
            Retain();

            new GuildClaimBattleRewardServerCommand(
                OnCommandComplete,
                RewardModel.Dungeon.StaticId,
                RewardModel.BattleReward.UniqueId
            ).StartRequest();
        }

        void OnCommandComplete(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashinfo)
        {
            Release();
        }
    }
}
