/*
 * Builds the list of assets a battle needs before it starts. It takes the player and enemy hero
 * configs, then adds any monsters their effects can summon, recursively and without duplicates.
 * Next it walks every hero's skills and effect trees to collect VFX emitter and SFX source keys
 * with per-key instance counts capped by a game property. It also collects player skill icons and
 * records the dungeon's level and lightmap prefab names. The finished PreloadCollection is the
 * only output; nothing is loaded here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.dungeon;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.property;

public static class PreloadUtil
{
    public class PreloadCollection
    {
        // BattleHeroConfig types will be one of the following: (whatever the current battle is based)
        // root heroes: players, arena heroes, battlekind (each individualy, not as a team)
        // NPC enemies
        //
        // HeroConfigs are recursive and create a new PreloadCollection instance as they analyze their trees
        public List<IBattleConfig> BattleConfigs;
        /// <summary>
        /// Grows while summons are searched, so it ends up holding summoned monster configs as well
        /// as the starting heroes.
        /// </summary>
        public List<BattleHeroConfig> BattleHeroConfigs = new List<BattleHeroConfig>();

        // EnvLevelAssetName, EnvLightmapAssetName: One dungeon prefab info per battle/collection
        public string EnvLevelAssetName;
        public string EnvLightmapAssetName;

        // Used to avoid upward circular references
        public int CurrentRootEffectId;

        // Vfx asset keys
        public HashSet<string> VfxAssetKeys = new HashSet<string>();

        // Count how many instances of each key are necessary (up to): PreloadPoolInstanceCap
        public Dictionary<string, int> VfxInstanceCounts = new Dictionary<string, int>();

        // Skill icons that will be preloaded to avoid hitches
        public HashSet<string> SkillIconAssetKeys = new HashSet<string>();

        // All the sfx needed to play a battle
        public HashSet<string> SfxAssetKeys = new HashSet<string>();

        // Count how many instances (up to the cap) of an sfx are necessary
        public Dictionary<string, int> SfxInstanceCounts = new Dictionary<string, int>();

        #region VFX
        public void AddVfxList(List<IStaticVisualFx> vfxList)
        {
            // A null list is skipped; a null element is not guarded against.
            if (vfxList != null) {
                foreach (IStaticVisualFx vfx in vfxList) {
                    AddVfxInstance(vfx);
                }
            }
        }

        public void AddVfxInstance(IStaticVisualFx staticVisualFx)
        {
            if (staticVisualFx.Emitters != null) {
                foreach (var emitterPath in staticVisualFx.Emitters) {
                    VfxAssetKeys.Add( emitterPath );
                    if (!VfxInstanceCounts.ContainsKey(emitterPath)) {
                        VfxInstanceCounts.Add(emitterPath, 0);
                    }
                    // Counts rise once per occurrence and stop at the cap. With a cap of 3 and
                    // four occurrences of one path, the count goes 1, 2, 3, 3, and the cap message
                    // is logged on the third and fourth.
                    var newCount = Math.Min(VfxInstanceCounts[emitterPath] + 1, StaticGameProp.PreloadPoolInstanceCap);
                    VfxInstanceCounts[emitterPath] = newCount;
                    if (newCount == StaticGameProp.PreloadPoolInstanceCap) {
                        Logger.Log("Hit PreloadPoolInstanceCap for asset key {0}", emitterPath);
                    }
                }
            }
        }
        #endregion

        #region SFX
        public void AddSfxList(List<IStaticSoundFx> sfxList)
        {
            // SFX are collected only if sound effects are enabled when the collection is built, so
            // with sound off every SFX key set stays empty.
            if (UserSettings.Instance.Settings.SfxEnabled) {
                if (sfxList != null) {
                    foreach (var soundFx in sfxList) {
                        AddSfxInstance(soundFx);
                    }
                }
            }
        }

        public void AddSfxInstance(IStaticSoundFx staticSoundFx)
        {
            // Same capped counting as VFX, keyed by sound source.
            foreach (var sfxAssetKey in staticSoundFx.Sources) {
                SfxAssetKeys.Add( sfxAssetKey );
                if (!SfxInstanceCounts.ContainsKey(sfxAssetKey)) {
                    SfxInstanceCounts.Add(sfxAssetKey, 0);
                }
                var newCount = Math.Min(SfxInstanceCounts[sfxAssetKey] + 1, StaticGameProp.PreloadPoolInstanceCap);
                SfxInstanceCounts[sfxAssetKey] = newCount;
                if (newCount == StaticGameProp.PreloadPoolInstanceCap) {
                    Logger.Log("Hit PreloadPoolInstanceCap for asset key {0}", sfxAssetKey);
                }
            }
        }
        #endregion
    }

    public static PreloadUtil.PreloadCollection GetPreloadCollection(List<IBattleConfig> battleConfigs, IStaticDungeon dungeon)
    {
        var preloadCollection = new PreloadCollection();
        preloadCollection.BattleConfigs = battleConfigs;

        // collect all player configs first
        if (battleConfigs.Count > 0) {
            var battleConfig = battleConfigs[0];
            preloadCollection.BattleHeroConfigs.AddRange( battleConfig.GetPlayerHeroConfigs() );
        }

        // now enemies
        foreach (var battleConfig in battleConfigs) {
            var enemyConfigs = battleConfig.GetNonPlayerHeroConfigs();
            preloadCollection.BattleHeroConfigs.AddRange( enemyConfigs );
        }

        // A snapshot is needed because FindSummonedCharacters appends to BattleHeroConfigs, and
        // appending to the list being iterated would throw.
        var heroes = preloadCollection.BattleHeroConfigs.ToList();

        foreach (var hero in heroes) {
            FindSummonedCharacters(preloadCollection, hero );
        }
        // Summons are resolved first so that AnalyzeEffects, which iterates the full list, also
        // collects assets for summoned monsters.
        AnalyzeEffects(preloadCollection);
        AnalyzeSkillIcons(preloadCollection);

        preloadCollection.EnvLevelAssetName = dungeon.LevelPrefabName;
        preloadCollection.EnvLightmapAssetName = dungeon.LevelLightmapName;
        return preloadCollection;
    }

    static void AnalyzeEffects(PreloadCollection preloadCollection)
    {
        foreach (var hero in preloadCollection.BattleHeroConfigs) {
            preloadCollection.AddSfxList( hero.DeathSfx );

            foreach (var skill in hero.GetAllSkills()) {
                foreach (var leveledEffect in skill.Effects) {
                    // The top-level call passes false so the root effect itself is not flagged.
                    // Any descendant with the same static id is then treated as a cycle.
                    preloadCollection.CurrentRootEffectId = leveledEffect.StaticEffectId;
                    AddPreloadKeysForLeveledEffect(leveledEffect, preloadCollection, false);
                }
                preloadCollection.AddVfxList( skill.StaticSkill.ChannelingVisualFxList );
                preloadCollection.AddVfxList( skill.StaticSkill.AnimVisualFxList );
                preloadCollection.AddSfxList( skill.StaticSkill.ChannelingSfx );
                preloadCollection.AddSfxList( skill.StaticSkill.ExecuteCastSfx );
                preloadCollection.AddSfxList( skill.StaticSkill.CastingSfx );
            }
        }
    }

    static void AddPreloadKeysForLeveledEffect(LeveledEffect leveledEffect, PreloadCollection preloadCollection, bool checkRootEffectId = true)
    {
        // detect upward recursion, bad server data
        if (checkRootEffectId && leveledEffect.StaticEffectId == preloadCollection.CurrentRootEffectId) {
            // Debug.Break pauses the editor. The return then drops this subtree, so a cyclic
            // branch adds no assets.
            Logger.Error("PreloadDungeonCommand: Data error detected - Infinite recursion for static effect id: {0}",  preloadCollection.CurrentRootEffectId);
            UnityEngine.Debug.Break();
            return;
        }

        // Go down the tree first because parent nodes may depend on children effects which might have updated the parent list
        if (leveledEffect.Effects != null) {
            // Child effects pass the default true, so every level below the root is checked
            // against the root id.
            foreach (var leveledChildEffect in leveledEffect.Effects) {
                AddPreloadKeysForLeveledEffect(leveledChildEffect, preloadCollection);
            }
        }
        if (leveledEffect.CriticalHitEffects != null) {
            foreach (var leveledChildEffect in leveledEffect.CriticalHitEffects) {
                AddPreloadKeysForLeveledEffect(leveledChildEffect, preloadCollection);
            }
        }
        var staticEffect = leveledEffect.StaticEffect;
        preloadCollection.AddVfxList( staticEffect.ImpactVisualFxList );
        preloadCollection.AddVfxList( staticEffect.ProjectileVisualFxList );
        preloadCollection.AddVfxList( staticEffect.VisualFxList );

        // add sfx and vfx asset keys from affixes
        if (leveledEffect.Affixes != null) {
            foreach (var leveledAffix in leveledEffect.Affixes) {
                foreach (var leveledChildEffect in leveledAffix.Effects) {
                    AddPreloadKeysForLeveledEffect(leveledChildEffect, preloadCollection);
                }
                var staticAffix = leveledAffix.StaticAffix;
                preloadCollection.AddVfxList( staticAffix.VisualFxList );
                preloadCollection.AddSfxList( staticAffix.SoundFxList );
            }
        }

        // add sfx and vfx asset keys from the effect
        preloadCollection.AddSfxList( staticEffect.SoundFxList );
        preloadCollection.AddSfxList( staticEffect.ImpactSoundFxList );
        preloadCollection.AddSfxList( staticEffect.ResistMissSoundFxList );
    }

    /// <summary>
    /// Gathers non-empty icon keys of player skills into the collection's SkillIconAssetKeys.
    /// </summary>
    static void AnalyzeSkillIcons(PreloadCollection preloadCollection)
    {
        // Only heroes marked as players contribute icons; enemy and summoned skills are skipped.
        var battleHeroConfigs = preloadCollection.BattleHeroConfigs.FindAll(x => x.IsPlayer);
        var playerIconAssetKeys = preloadCollection.SkillIconAssetKeys;
        foreach (var heroConfig in battleHeroConfigs) {
            foreach (var leveledSkill in heroConfig.GetAllSkills()) {
                if (!String.IsNullOrEmpty(leveledSkill.StaticSkill.Icon))
                    playerIconAssetKeys.Add(leveledSkill.StaticSkill.Icon);
            }
        }
    }

    static void FindSummonedCharacters(PreloadCollection preloadCollection, BattleHeroConfig character)
    {
        foreach (var affix in character.GetAllAffixes()) {
            FindSummonedCharactersInEffects(preloadCollection, affix.Effects);
        }
        foreach (var skill in character.GetAllSkills()) {
            FindSummonedCharactersInEffects(preloadCollection, skill.Effects);
        }
    }

    static void FindSummonedCharactersInEffects(PreloadCollection preloadCollection, List<LeveledEffect> effects)
    {
        foreach (var effect in effects) {
            // Walks each effect's summon list, then recurses into the effects of its affixes.
            var summonedMonsters = effect.StaticEffect.SummonMonsters;
            // A summoned monster type already in the collection is not added or searched again.
            if (summonedMonsters.Count > 0) {
                foreach (IStaticMonster summonedMonster in summonedMonsters) {
                    // The check matches both type and id. It keeps one config per monster type,
                    // which also stops monsters that summon each other from recursing forever.
                    if (preloadCollection.BattleHeroConfigs.Exists(x => x.Type == BattleHeroType.Monster && x.TypeId == summonedMonster.Id))
                        continue;
                    var newHeroConfig = new BattleHeroConfig { Type = BattleHeroType.Monster, TypeId = summonedMonster.Id };
                    preloadCollection.BattleHeroConfigs.Add(newHeroConfig);
                    // Searches the new monster's own affixes and skills, so chains of summons are
                    // followed.
                    FindSummonedCharacters(preloadCollection, newHeroConfig);
                }
            }
            foreach (var leveledAffix in effect.Affixes) {
                FindSummonedCharactersInEffects(preloadCollection, leveledAffix.Effects);
            }
        }
    }
}
