/*
 * Game mode for a raid boss dungeon: it chooses which unfinished battles to preload, sends the
 * start and finish requests to the server, and builds the damage report sent on finish or quit.
 * Dungeon and battle state are looked up from RemoteDataModel on each access through
 * RaidBossDungeon and ActiveBattles, matched by the static dungeon id, while the difficulty id
 * comes from the constructor. GetBattleDamages turns the lost health of the runner's non-player
 * characters into per-battle, per-monster dictionaries, capped by the battle config and by the
 * model's total MonsterDamage; GetEmptyBattleDamages reports zero damage when there is no runner.
 */
namespace Assets.scripts.mastermind.hol.battle.gamemodes
{
    using Assets.scripts.mastermind.hol.battle.model;
    using Assets.scripts.mastermind.hol.net;
    using Assets.scripts.mastermind.hol.util;
    using global::mastermind.gamedata.models.common;
    using global::mastermind.hol.battlesim;
    using global::mastermind.hol.battlesim.model;
    using global::mastermind.hol.common;
    using global::mastermind.hol.gamedata.models;
    using global::mastermind.hol.gamedata.models.common;
    using global::mastermind.hol.gamedata.models.config;
    using global::mastermind.hol.gamedata.models.dungeon;
    using global::mastermind.hol.gamedata.models.localization;
    using global::mastermind.hol.gamedata.models.property;
    using global::mastermind.hol.gamedata.models.raidboss;
    using global::mastermind.hol.gamedata.net;
    using global::mastermind.hol.main;
    using strange.extensions.context.api;
    using strange.extensions.context.impl;
    using strange.framework.api;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class RaidBossGameMode : GameMode
    {
        /// <summary>
        /// Used to load the IStaticRaidBossDifficulty and sent with the start request.
        /// </summary>
        private int _staticDifficultyId;

        public RaidBossGameMode(IStaticDungeon staticDungeon, int staticDifficultyId)
        {
            // Stored in the inherited field that StaticDungeon returns.
            this._staticDungeon = staticDungeon;
            this._staticDifficultyId = staticDifficultyId;
        }

        public override List<IBattleConfig> CreateBattleConfigs()
        {
            List<RaidBossBattle> activeBattles = this.ActiveBattles;
            IStaticRaidBossDifficulty difficulty = StaticDataModel.Instance.Get<IStaticRaidBossDifficulty>(this._staticDifficultyId);
            int battleCount = 0;
            float sumDamage = 0f;
            // Counts battles until the running total of remaining health exceeds DamageCap, and
            // the crossing battle is included. Example with cap 1000 and remaining health 400,
            // 500, 300: totals 400, 900, 1200, so the loop breaks with battleCount 3. If the cap
            // is never exceeded, every active battle is counted.
            foreach (RaidBossBattle activeBattle in activeBattles)
            {
                battleCount++;
                // Remaining health of a battle is its total health minus the damage already dealt.
                sumDamage += activeBattle.SumHealth() - activeBattle.SumDamage();
                if (sumDamage > difficulty.DamageCap)
                {
                    break;
                }
            }
            // The preload count is also limited by StaticGameProp.RaidbossMaxPreloadBattleCount,
            // and the range always starts at the first unfinished battle.
            int battleCountToPreload = Math.Min(battleCount, StaticGameProp.RaidbossMaxPreloadBattleCount);
            return BattleConfig.CreateFromRaidBoss(this.RaidBossDungeon, activeBattles.GetRange(0, Math.Min(battleCountToPreload, activeBattles.Count)), this._staticDifficultyId);
        }

        public override void DungeonCompleteLoadFrontend()
        {
            // When the first context is not a SignalContext, no world map load is dispatched.
            SignalContext firstContext = Context.firstContext as SignalContext;
            if (firstContext != null)
            {
                firstContext.injectionBinder.GetInstance<LoadWorldmapRaidbossSignal>().Dispatch(new LoadWorldMapSignalParams());
            }
        }

        public override void EnterDungeon(ServerCommandCallback callback)
        {
            // The profiling metric started here is marked again in the callback with the success
            // flag before the result is forwarded unchanged.
            ProfilingUtil.StartServer(ProfilingMetric.DungeonLoad, "Raid boss battle start");
            new GuildStartDungeonRaidServerCommand(delegate (bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo) {
                ProfilingUtil.MarkServer(ProfilingMetric.DungeonLoad, string.Format("Raid boss battle start complete, success: {0}", success));
                callback(success, serverResultObjects, flashInfo);
            }, this.StaticDungeon.Id, this._staticDifficultyId).StartRequest();
        }

        public static List<Dictionary<string, object>> GetBattleDamages(BattleRunner battleRunner, IEnumerable<BossBattleBase> activeBattles)
        {
            List<Dictionary<string, object>> battleDamages = new List<Dictionary<string, object>>();
            // One budget is shared across all battles and monsters in loop order. Example with
            // budget 100, where monster A lost 70 and B lost 50: A reports 70, B reports min(50,
            // 30) = 30, and any later damaged monster reports 0 but is still listed.
            long damageBudget = battleRunner.BattleModel.MonsterDamage;
            foreach (BossBattleBase battle in activeBattles)
            {
                List<Dictionary<string, object>> monsterDamages = new List<Dictionary<string, object>>();
                // Each battle is checked against the runner's whole set of non-player characters,
                // matched to that battle's monsters by StaticBattleId.
                foreach (IBattleCharacter nonPlayerCharacter in battleRunner.BattleModel.NonPlayerCharacters)
                {
                    RaidBossMonster monster = battle.Monsters.Find(x => x.StaticBattleId == nonPlayerCharacter.BattleHeroConfig.StaticBattleId);
                    // Only health-tracked monsters that actually lost health are reported.
                    if ((monster != null) && (monster.StaticMonster.TrackHealth && (nonPlayerCharacter.CurrentHealth < nonPlayerCharacter.StartingHealth)))
                    {
                        long damage = nonPlayerCharacter.StartingHealth - nonPlayerCharacter.CurrentHealth;
                        // A cap of zero or less means no per-monster cap; with cap 500, a loss of
                        // 800 is reported as 500.
                        if (battleRunner.CurrentBattleConfig.DamageCap > 0)
                        {
                            damage = Math.Min((long) battleRunner.CurrentBattleConfig.DamageCap, damage);
                        }
                        damage = Math.Min(damage, damageBudget);
                        damageBudget -= damage;
                        var item = new Dictionary<string, object> {
                            { 
                                "monster_id",
                                monster.StaticId
                            },
                            { 
                                "damage",
                                damage
                            }
                        };
                        monsterDamages.Add(item);
                    }
                }
                // Battles in which no tracked monster took damage are left out of the report.
                if (monsterDamages.Count > 0)
                {
                    var item = new Dictionary<string, object> {
                        { 
                            "battle_num",
                            battle.BattleNum
                        },
                        { 
                            "monster_damages",
                            monsterDamages
                        }
                    };
                    battleDamages.Add(item);
                }
            }
            return battleDamages;
        }

        public static List<Dictionary<string, object>> GetEmptyBattleDamages(IEnumerable<BossBattleBase> activeBattles)
        {
            List<Dictionary<string, object>> battleDamages = new List<Dictionary<string, object>>();
            // Enumerable.First throws on an empty sequence, so at least one active battle is
            // required; only that first battle is reported.
            BossBattleBase battle = activeBattles.First<BossBattleBase>();
            List<Dictionary<string, object>> monsterDamages = new List<Dictionary<string, object>>();
            foreach (RaidBossMonster monster in battle.Monsters)
            {
                if (monster.StaticMonster.TrackHealth)
                {
                    var item = new Dictionary<string, object> {
                        { 
                            "monster_id",
                            monster.StaticId
                        },
                        { 
                            "damage",
                            0
                        }
                    };
                    monsterDamages.Add(item);
                }
            }
            var battleItem = new Dictionary<string, object> {
                { 
                    "battle_num",
                    battle.BattleNum
                },
                { 
                    "monster_damages",
                    monsterDamages
                }
            };
            battleDamages.Add(battleItem);
            return battleDamages;
        }

        public override PlayerBattleMonster GetPlayerBattleMonsterById(int battleIndex, int uniqueId)
        {
            // battleIndex indexes the unfinished battles only, not all battles of the dungeon; no
            // matching unique id gives null.
            return this.ActiveBattles[battleIndex].Monsters.Find(x => x.UniqueId == uniqueId);
        }

        public override string GetBattleLabel(BattleRunner battleRunner) => 
            LocalizationModel.Instance.Get(battleRunner.CurrentBattleConfig.DisplayName);

        public override string GetBattleStartHeader(BattleRunner battleRunner) => 
            string.Empty;

        public override JSONServerCommand QuitDungeon(ServerCommandCallback callback, QuitDungeonParams quitDungeonParams)
        {
            // Without a BattleRunner, for example when the params come from saved dungeon data,
            // zero damages are sent. The request is started before the command is returned.
            GuildFinishDungeonRaidServerCommand command = new GuildFinishDungeonRaidServerCommand(callback, this.StaticDungeon.Id, this.RaidBossDungeon.TimeRaidStarted, (quitDungeonParams.BattleRunner != null) ? GetBattleDamages(quitDungeonParams.BattleRunner, this.ActiveBattles.Cast<BossBattleBase>()) : GetEmptyBattleDamages(this.ActiveBattles.Cast<BossBattleBase>()), quitDungeonParams.HeroesControlled);
            command.StartRequest();
            return command;
        }

        public override JSONServerCommand FinishDungeon(ServerCommandCallback callback, BattleRunner battleRunner, bool playerWon, string clientVersion)
        {
            GuildFinishDungeonRaidServerCommand command = new GuildFinishDungeonRaidServerCommand(callback, this.StaticDungeon.Id, this.RaidBossDungeon.TimeRaidStarted, GetBattleDamages(battleRunner, this.ActiveBattles.Cast<BossBattleBase>()), battleRunner.GetHeroesControlled());
            command.StartRequest();
            return command;
        }

        /// <summary>
        /// Looked up on every access, so it reflects the latest remote data; ActiveBattles depends
        /// on this lookup finding the dungeon.
        /// </summary>
        private RaidBossDungeon RaidBossDungeon =>
            RemoteDataModel.Instance.RaidBossDungeonList.RaidBossDungeons.Find(x => x.StaticId == this.StaticDungeon.Id);

        private List<RaidBossBattle> ActiveBattles =>
            this.RaidBossDungeon.Battles.FindAll(x => !x.IsComplete());

        public override IStaticDungeon StaticDungeon =>
            this._staticDungeon;

        /// <summary>
        /// True whenever a static dungeon was supplied.
        /// </summary>
        public override bool ShowDamageView =>
            (this.StaticDungeon != null);
    }
}
