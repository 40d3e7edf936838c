/*
 * Gathers what is reported when leaving a dungeon, either from a live BattleRunner or from saved
 * PersistentDungeonData. The saved-data constructor leaves BattleRunner null and uses empty hero
 * lists, which makes RaidBossGameMode.QuitDungeon send zero damages.
 */
namespace Assets.scripts.mastermind.hol.battle.model
{
    using global::mastermind.hol.battlesim;
    using global::mastermind.hol.battlesim.model;
    using global::mastermind.hol.gamedata.models.hero;
    using global::mastermind.hol.util;
    using System;
    using System.Collections.Generic;

    public class QuitDungeonParams
    {
        /// <summary>
        /// Cache for BattleResult, filled on first read.
        /// </summary>
        private string _battleResult;

        public QuitDungeonParams(bool playerLost, BattleRunner battleRunner)
        {
            this.PlayerLost = playerLost;
            this.HeroesControlled = battleRunner.GetHeroesControlled();
            this.BattleNum = battleRunner.CurrentBattleIndex;
            this.DefenderHeroes = battleRunner.GetDefenderHeroes();
            this.BattleRunner = battleRunner;
        }

        public QuitDungeonParams(PersistentDungeonData data)
        {
            this.PlayerLost = data.Settings.PlayerLost;
            // Uses the highest battle index reached, where the runner constructor uses the current
            // index.
            this.BattleNum = data.Settings.MaxBattleIndex;
            this.HeroesControlled = new List<Dictionary<string, int>>();
            this.DefenderHeroes = new List<DefenderHero>();
        }

        public BattleRunner BattleRunner { get; private set; }

        public int BattleNum { get; private set; }

        public bool PlayerLost { get; private set; }

        /// <summary>
        /// Read from MMBridge on each access, not stored.
        /// </summary>
        public string Version =>
            MMBridge.Instance.GetBundleVersion();

        public string BattleResult
        {
            get
            {
                // Computed once from the runner; without a runner it stays null.
                if ((this._battleResult == null) && (this.BattleRunner != null))
                {
                    this._battleResult = this.BattleRunner.GetDungeonResult();
                }
                return this._battleResult;
            }
        }

        public List<Dictionary<string, int>> HeroesControlled { get; private set; }

        public List<DefenderHero> DefenderHeroes { get; private set; }
    }
}
