/*
 * Holds the results and settings of one dungeon run: crates, soft currency, whether the last match
 * was won, game mode and flags, with Reset.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.battle.model;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.battle.model {
    public interface IDungeonModel {
        List<PlayerLoot>CratesEarned { get; }
        IGameMode GameMode { get; set; }
        bool LightmapIsLoaded { get; set; }
        bool RecordBattleReplay { get; set; }
        void Reset();
        long SoftCurrencyEarned { get; set; }
        bool WonLastMatch { get; set; }
    }
}
