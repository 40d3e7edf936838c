/*
 * Display model for one raid boss battle. Once Update has supplied a server battle it answers from
 * that battle; until then it answers from static data reached through the battle categories given
 * to the constructor. Most properties read the boss battle category. That is the remote battle's
 * own category when one is set, otherwise the category found by FindBossMonster, which looks for a
 * monster that tracks health and records both it and its category. Description and Difficulties
 * are cached on first read, so later Update calls do not change them.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.raidboss;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
    public class RaidBossBattleDisplayModel : IBossBattleDisplayModel, IRaidBossBattleDisplayModel
    {
        private BossBattleBase _remoteBattle;
        private readonly List<IStaticBattleCategory> _battleCategories;

        private IStaticMonster _bossMonster;
        private IStaticBattleCategory _bossBattleCategory;

        private List<IStaticRaidBossDifficulty> _difficulties;

        private string _description;

        public RaidBossBattleDisplayModel(List<IStaticBattleCategory> battleCategories)
        {
            _battleCategories = battleCategories;

            // An empty list is only logged, and construction still succeeds.
            if (battleCategories.Count == 0)
            {
                Logger.Error("No battle categories found");
            }
        }

// ReSharper disable ConvertPropertyToExpressionBody

        public long Damage { get { return _remoteBattle != null ? _remoteBattle.SumDamage() : 0L; } }
        public string DisplayName { get { return BossBattleCategory.DisplayName; } }
        public int BattleNum { get { return BossBattleCategory.BattleNum; } }
        public List<StaticCurrencyRewardsRef> CurrencyRewards { get { return BossBattleCategory.CurrencyRewards; } }
        public string Icon { get { return BossBattleCategory.WorldIcon; } }
        /// <summary>
        /// Without a remote battle, a boss never counts as complete.
        /// </summary>
        public bool IsComplete { get { return _remoteBattle != null && _remoteBattle.IsComplete(); } }
        public int LootCategoryGroupId { get { return BossBattleCategory.LootCategoryGroupId; } }
        public string SpecialText { get { return "???"; } }

// ReSharper restore ConvertPropertyToExpressionBody

        public string Description
        {
            get
            {
                // The description is filled once. It is the boss category's own text, or else the
                // first non-empty description among all categories. If no category has one, the
                // field stays null and the search runs again on every read.
                if (_description == null)
                {
                    if (!string.IsNullOrEmpty(BossBattleCategory.Description))
                    {
                        _description = BossBattleCategory.Description;
                    }
                    else
                    {
                        // Hack - search for a battle category with a description
                        foreach (var battleCategory in _battleCategories)
                        {
                            if (!string.IsNullOrEmpty(battleCategory.Description))
                            {
                                _description = battleCategory.Description;
                                break;
                            }
                        }
                    }
                }

                return _description;
            }
        }

        public List<IStaticRaidBossDifficulty> Difficulties
        {
            get
            {
                int groupId = BossBattleCategory.RaidBossDifficultyGroupId;
                // The group id is read on each call, but the list built on the first read is kept
                // and returned from then on.
                return _difficulties ?? (_difficulties = StaticDataModel.Instance.GetWhere<IStaticRaidBossDifficulty>(x => x.GroupId == groupId));
            }
        }

        public int TotalHealth
        {
            get
            {
                // A remote battle sums the health of its monsters. Otherwise the health of the
                // static boss monster is returned, and that monster is searched for only once.
                if (_remoteBattle != null)
                {
                    return _remoteBattle.SumHealth();
                }

                if (_bossMonster == null)
                {
                    FindBossMonster();
                }

                return _bossMonster.Health;
            }
        }

        private IStaticBattleCategory BossBattleCategory
        {
            get
            {       
                // Lazy evaluated
                if (_remoteBattle != null)
                {
                    return _remoteBattle.StaticBattleCategory;
                }

                if (_bossBattleCategory == null)
                {
                    FindBossMonster();
                }

                return _bossBattleCategory;
            }
        }

        private void FindBossMonster()
        {
            if (_remoteBattle != null)
            {
                // Every remote monster is checked, with no early exit, so when several track
                // health the last one wins.
                foreach (RaidBossMonster monster in _remoteBattle.Monsters)
                {
                    if (monster.StaticMonster.TrackHealth)
                    {
                        _bossMonster = monster.StaticMonster;
                        _bossBattleCategory = monster.StaticBattleCategory;
                    }
                }
            }
            else
            {
                // The static search goes from each category to its battles by BattleGroupId, then
                // to their monster categories by MonsterCategoryGroupId, then to each monster by
                // id. It stops at the first monster that tracks health. For example, if only the
                // second category leads to such a monster, the second category becomes the boss
                // category.
                foreach (IStaticBattleCategory binder in _battleCategories)
                {
                    int battleGroupId = binder.BattleGroupId;

                    List<IStaticBattle> staticBattley = StaticDataModel.Instance.GetWhere<IStaticBattle>(x => x.GroupId == battleGroupId);

                    foreach (IStaticBattle battle in staticBattley)
                    {
                        int monsterCategoryGroupId = battle.MonsterCategoryGroupId;

                        List<IStaticMonsterCategory> monsterList = StaticDataModel.Instance.GetWhere<IStaticMonsterCategory>(x => x.GroupId == monsterCategoryGroupId);

                        foreach (IStaticMonsterCategory category in monsterList)
                        {
                            IStaticMonster staticMonster = StaticDataModel.Instance.Get<IStaticMonster>(category.MonsterId);

                            if (staticMonster.TrackHealth)
                            {
                                _bossBattleCategory = binder;
                                _bossMonster = staticMonster;
                                break;
                            }
                        }

                        // The inner break leaves only the monster-category loop, so these checks
                        // carry the stop outward through the battle loop and the category loop.
                        if (_bossMonster != null)
                        {
                            break;
                        }
                    }

                    if (_bossMonster != null)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This only stores the battle. Values based on it are computed when read, apart from the
        /// cached description and difficulties.
        /// </summary>
        public void Update(BossBattleBase remoteBattle)
        {
            _remoteBattle = remoteBattle;
        }
    }
}
