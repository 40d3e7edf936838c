/*
 * Holds one match's results (soft currency, earned crates, win flag, game mode) plus two flags,
 * shared through a settable static Instance.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.battle.model;
using mastermind.hol.battle.model;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.battle.model {
    public class DungeonModel : IDungeonModel {

        public DungeonModel() {
            Reset();
        }

        public static IDungeonModel Instance { get; set; }

        /// <summary>
        /// Clears only the match results, leaving LightmapIsLoaded and RecordBattleReplay
        /// unchanged; CratesEarned gets a new list, so references to the previous list no longer
        /// track it.
        /// </summary>
        public void Reset() {
            SoftCurrencyEarned = 0;
            CratesEarned = new List<PlayerLoot>();
            WonLastMatch = false;
            GameMode = null;
        }

        public List<PlayerLoot> CratesEarned { get; private set; }

        public IGameMode GameMode { get; set; }

        public long SoftCurrencyEarned { get; set; }

        public bool WonLastMatch { get; set; }

        public bool LightmapIsLoaded { get; set; }

        public bool RecordBattleReplay { get; set; }
    }
}
