/*
 * Declares what varies between kinds of dungeon run: entering, continuing, quitting and finishing
 * through server commands with callbacks, the battle configs to create, the labels and win or lose
 * sound effects around a battle, a loot multiplier, and the opponent player where there is one.
 * RewardPopupView shows its header info button only when OpponentPlayerId is non-null.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.net;
using mastermind.hol.battlesim;
using mastermind.gamedata.models.harvester;

namespace Assets.scripts.mastermind.hol.battle.model
{
    public interface IGameMode
    {
        void DungeonCompleteLoadFrontend();
        void EnterDungeon(ServerCommandCallback callback);
        string GetBattleLabel(BattleRunner battleRunner);
        JSONServerCommand QuitDungeon(ServerCommandCallback callback, QuitDungeonParams quitDungeonParams);
        IStaticDungeon StaticDungeon { get; }
        bool CanAutoBattle { get; }
        bool CanContinueBattle { get; }
        void ContinueDungeon(ServerCommandCallback callback, BattleRunner battleRunner);
        List<IBattleConfig>CreateBattleConfigs();
        /// <summary>
        /// Quitting and finishing return their server command as well as taking a callback, while
        /// entering and continuing return nothing.
        /// </summary>
        JSONServerCommand FinishDungeon(ServerCommandCallback callback, BattleRunner battleRunner, bool playerWon, string clientVersion);
        string GetBattleStartHeader(BattleRunner battleRunner);
        string GetBattleTitle(BattleRunner battleRunner);
        PlayerBattleMonster GetPlayerBattleMonsterById(int battleIndex, int uniqueId);
        int LootMultiplier { get; }
        int LoseSfxId { get; }
        string OpponentPlayerId { get; }
        string OpponentPlayerName { get; }
        PlayerHarvesterBattleListItem OpponentPlayer { get; }
        int WinSfxId { get; }
    }
}
