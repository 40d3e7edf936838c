/*
 * Prepares a dungeon battle by building its battle configs, initializing the battle proxy and then
 * loading every asset the battle needs before handing off to battle configuration. Execute retains
 * the command, sets up the loading and HUD views and starts the PreloadAssets coroutine, which
 * runs a fixed list of loading steps one at a time. Each step gets the same completion callback,
 * which clears a busy flag that the coroutine polls every frame and ANDs the step's success into a
 * running result. On the first failure the coroutine shows an error popup, logs to the server and
 * retreats from the dungeon. The analyze step fills the preload collection that every later step
 * reads, and the final step dispatches BattleConfigureSignal and releases the command.
 */
namespace mastermind.controller
{
    using Assets.scripts.mastermind.hol.battle.model;
    using Assets.scripts.mastermind.hol.battle.view;
    using Assets.scripts.mastermind.hol.common;
    using Assets.scripts.mastermind.hol.popups;
    using Assets.scripts.mastermind.hol.settings.model;
    using Assets.scripts.mastermind.hol.tutorial;
    using Assets.scripts.mastermind.hol.util;
    using mastermind.core.util;
    using mastermind.gamedata.util;
    using mastermind.hol.battle;
    using mastermind.hol.battle.controller;
    using mastermind.hol.battle.model;
    using mastermind.hol.battlesim;
    using mastermind.hol.battlesim.commands.effects;
    using mastermind.hol.battlesim.commands.visualfx;
    using mastermind.hol.battlesim.model;
    using mastermind.hol.common;
    using mastermind.hol.gamedata.models;
    using mastermind.hol.gamedata.models.battle;
    using mastermind.hol.gamedata.models.common;
    using mastermind.hol.gamedata.models.config;
    using mastermind.hol.gamedata.models.dungeon;
    using mastermind.hol.gamedata.models.property;
    using mastermind.hol.main;
    using mastermind.hol.util;
    using Newtonsoft.Json;
    using strange.extensions.command.impl;
    using strange.extensions.context.api;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Stays alive after Execute returns through Retain; on the success path the Complete step
    /// calls Release once the preload steps have run.
    /// </summary>
    public class PreloadDungeonCommand : Command
    {
        /// <summary>
        /// Built once in Execute from the game mode, then passed both to the battle proxy and to
        /// the analyze step.
        /// </summary>
        private List<IBattleConfig> _battleConfigs;
        /// <summary>
        /// Null until the Analyze step runs, so every step after it in the sequence depends on that
        /// step having completed first.
        /// </summary>
        private PreloadUtil.PreloadCollection _preloadCollection;
        /// <summary>
        /// Filled by PreloadBattleCharacters with configs that have equipment, then drained by
        /// CreateBattleCharacterSequential; being a stack, those characters load in reverse of the
        /// order they were pushed.
        /// </summary>
        private Stack<BattleHeroConfig> _sequentialBattleHeroConfigs = new Stack<BattleHeroConfig>();

        /// <summary>
        /// Sets up views and the battle proxy synchronously, then hands the asset loading to a
        /// coroutine, which is why the command must be retained here.
        /// </summary>
        public override void Execute()
        {
            MMProfiler.Instance.EnableFPSCounter = false;
            Application.targetFrameRate = this.QualitySettingsManager.BattleTargetFrameRate();
            this._battleConfigs = this.DungeonModel.GameMode.CreateBattleConfigs();
            ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "static_dungeon_id", this.DungeonModel.GameMode.StaticDungeon.Id.ToString());
            ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "assets_cached", "false");
            ProfilingUtil.MarkServer(ProfilingMetric.DungeonLoad, "Preload Dungeon Command start");
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload Dungeon Command start");
            // Keeps the command from being released when Execute returns, because loading
            // continues across frames in PreloadAssets.
            base.Retain();
            this.BattleLoadingView.gameObject.SetActive(true);
            this.BattleLoadingView.ShowDungeonTip(this.DungeonModel.GameMode.StaticDungeon.LoadingTips);
            this.BattleResumingView.gameObject.SetActive(false);
            this.BattleHudView.Init();
            this.BattleHudView.gameObject.SetActive(false);
            this.BattleStartView.gameObject.SetActive(false);
            // Tells listeners the load has entered the Preload stage; PreloadAssets later
            // dispatches one value per step.
            this.LoadingProgressSignal.Dispatch(LoadingSequence.Preload);
            // Registers the projectile effect class and the battle visual fx class under their
            // keys so the battle simulation can build those commands by key.
            EffectCommandMap.Instance.RegisterNameToClass<IEffectCommand, mastermind.hol.battle.effects.HolProjectileEffectCommand>(EffectBehavior.Projectile);
            VisualFxCommandMap.Instance.RegisterNameToClass<IVisualFxCommand, Assets.scripts.mastermind.hol.battle.visualfx.HolVisualFxBattleCommand>(0);
            // Takes the entry time from the first battle config; with no configs it falls back to
            // -2.
            int timeEnteredInDungeon = (this._battleConfigs.Count > 0) ? this._battleConfigs[0].GetTimeEntered() : -2;
            // A tutorial battle gets a fixed seed of 0x11 and the last Initialize argument set to
            // true, so each tutorial run starts from the same input; other battles pass no user
            // input.
            if (this.TutorialController.HasActiveTutorial)
            {
                BattleProxy.Instance.Initialize(this.BattleModel, this.BattleTimer, this._battleConfigs, timeEnteredInDungeon, new DungeonUserInput { Seed = 0x11, BattleTimerRecord = null }, true);
            }
            else
            {
                BattleProxy.Instance.Initialize(this.BattleModel, this.BattleTimer, this._battleConfigs, timeEnteredInDungeon, null, false);
            }
            // Runs on ThreadHelper's coroutine host because a Command is not a MonoBehaviour and
            // cannot start coroutines itself.
            ThreadHelper.Instance.StartCoroutine(this.PreloadAssets());
        }

        /// <summary>
        /// Collects, into summonCharacters, every character that this character's affixes and
        /// skills can summon, by handing each effect list to FindSummonedCharactersInEffects.
        /// </summary>
        private void FindSummonedCharacters(IBattleCharacter character, ref List<IBattleCharacter> summonCharacters)
        {
            foreach (LeveledAffix affix in character.BattleHeroConfig.GetAllAffixes())
            {
                this.FindSummonedCharactersInEffects(affix.Effects, ref summonCharacters);
            }
            foreach (IBattleSkill skill in character.BattleSkills)
            {
                LeveledSkill leveledSkill = skill.Skill;
                this.FindSummonedCharactersInEffects(leveledSkill.Effects, ref summonCharacters);
            }
        }

        /// <summary>
        /// Works together with FindSummonedCharacters by mutual recursion. For each effect it
        /// builds a monster character for every summoned monster, adds it and then searches that
        /// monster's own affixes and skills, and it also descends into the effect's nested affixes.
        /// A monster is added once for each place it is summoned, so duplicates are kept.
        /// </summary>
        private void FindSummonedCharactersInEffects(List<LeveledEffect> effects, ref List<IBattleCharacter> summonCharacters)
        {
            foreach (LeveledEffect effect in effects)
            {
                List<IStaticMonster> summonMonsters = effect.StaticEffect.SummonMonsters;
                if (summonMonsters.Count > 0)
                {
                    foreach (IStaticMonster monster in summonMonsters)
                    {
                        // Only the type and monster id are set, which is enough for the factory to
                        // build the summoned monster.
                        BattleHeroConfig config = new BattleHeroConfig
                        {
                            Type = BattleHeroType.Monster,
                            TypeId = monster.Id
                        };
                        IBattleCharacter character = BattleCharacterProvider.Instance.Factory.CharacterWithConfig(config);
                        summonCharacters.Add(character);
                        this.FindSummonedCharacters(character, ref summonCharacters);
                    }
                }
                foreach (LeveledAffix affix in effect.Affixes)
                {
                    this.FindSummonedCharactersInEffects(affix.Effects, ref summonCharacters);
                }
            }
        }

        /// <summary>
        /// Drives the loading steps in order. Each step starts only after the previous one has
        /// called onLoadComplete, and the loop stops at the first failed step.
        /// </summary>
        private IEnumerator PreloadAssets()
        {
            // Waits at least one frame, then waits until the loading view is actually active in
            // the hierarchy so it is visible before any heavy loading starts.
            yield return null;
            while (!this.BattleLoadingView.gameObject.activeInHierarchy)
            {
                yield return null;
            }
            yield return null;
            bool bLoading = false;
            bool loadSuccess = true;
            string loadError = string.Empty;
            // Shared by every step. loadSuccess is ANDed, so a step that calls back more than once
            // fails if any of its calls reported failure, while loadError keeps only the last
            // message. Clearing bLoading lets the polling loop below move on.
            LoadStepCompleteCallback onLoadComplete = delegate (bool success, string error) {
                loadSuccess = loadSuccess && success;
                loadError = error;
                bLoading = false;
            };

            // Order matters: Analyze builds _preloadCollection for everything after it, Characters
            // queues equipped configs for CharactersSequential, and HolResourcePool sets the
            // pool's container before Vfx and Sfx add instances to it.
            var loadingSteps = new PairList<LoadingSequence, Action<LoadStepCompleteCallback>>
            {
                { LoadingSequence.Analyze, new Action<LoadStepCompleteCallback>(PreloadAnalyze) },
                { LoadingSequence.Characters, new Action<LoadStepCompleteCallback>(PreloadBattleCharacters) },
                { LoadingSequence.CharactersSequential, new Action<LoadStepCompleteCallback>(PreloadBattleCharactersSequential) },
                { LoadingSequence.AnimationData, new Action<LoadStepCompleteCallback>(OnPreloadBattleCharacters) },
                { LoadingSequence.HolResourcePool, new Action<LoadStepCompleteCallback>(SetHolResourcePool) },
                { LoadingSequence.Environment, new Action<LoadStepCompleteCallback>(PreloadEnvironment) },
                { LoadingSequence.Vfx, new Action<LoadStepCompleteCallback>(PreloadVfx) },
                { LoadingSequence.Sfx, new Action<LoadStepCompleteCallback>(PreloadSfx) },
                { LoadingSequence.Complete, new Action<LoadStepCompleteCallback>(OnPreloadComplete) }
            };

            foreach ( var kv in loadingSteps)
            {
                LoadingSequence step = kv.Key;
                // Reports the step to the progress UI, then yields a frame so the update can
                // render before the step starts its own work.
                this.LoadingProgressSignal.Dispatch(step);
                yield return null;
                // Set before the step runs, because a step that completes synchronously clears it
                // inside the call; setting it afterwards would leave the loop below waiting
                // forever.
                bLoading = true; 
                Action<LoadStepCompleteCallback> loadStep = kv.Value;
                loadStep(onLoadComplete);

                // Polls once per frame until the step's callback clears the flag.
                while (bLoading)
                {
                    yield return null;
                }

                // Any failure shows the preload error popup with loadError as the STATUS value,
                // logs the dungeon id and error to the server, and retreats from the dungeon
                // through RetreatDungeonSignal.
                if (loadSuccess == false)
                {
                    ErrorPopupView failPopup = this.PopupManager.LoadPopup<ErrorPopupView>(Popups.Error, false);
                    failPopup.Populate(null, new Dictionary<string, string> { { "STATUS", loadError } }, "DUNGEON_PRELOAD_FAIL", true);
                    Logger.LogServerWithType(ServerLogType.Error, "DUNGEON_PRELOAD_FAIL for dungeon id : {0} with error: {1}", new object[] { this.DungeonModel.GameMode.StaticDungeon.Id, loadError });
                    this.RetreatDungeonSignal.Dispatch(this.DungeonModel.GameMode, new QuitDungeonParams(true, this.BattleRunner));
                    // Stops the sequence, so no later step and no Complete step run after a
                    // failure.
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the preload collection from the battle configs and the static dungeon, then
        /// completes synchronously.
        /// </summary>
        private void PreloadAnalyze(LoadStepCompleteCallback callback)
        {
            this._preloadCollection = PreloadUtil.GetPreloadCollection(this._battleConfigs, this.DungeonModel.GameMode.StaticDungeon);
            callback(true, string.Empty);
        }

        /// <summary>
        /// Last step: stops the asset loader from automatically managing or flushing its cache, so
        /// assets preloaded earlier are kept for the battle. It then sends the dungeon load
        /// profiling data and starts battle configuration.
        /// </summary>
        private void OnPreloadComplete(LoadStepCompleteCallback callback)
        {
            this.AssetLoader.AutoCacheManagementEnabled = false;
            this.AssetLoader.CanFlush = false;
            IStaticDungeon dungeon = this.DungeonModel.GameMode.StaticDungeon;
            // Dungeon id goes into {0} and the pvp or pve label into {1}; for example, a Pvp
            // dungeon with id 42 gives "Preload pvp Dungeon with static id: 42 complete".
            string markserverString = string.Format("Preload {1} Dungeon with static id: {0} complete", dungeon.Id, (dungeon.Type == DungeonType.Pvp) ? "pvp" : "pve");
            ProfilingUtil.StoreMarkData(ProfilingMetric.DungeonLoad, "total_time", "default");
            ProfilingUtil.SendDataToServer(ProfilingMetric.DungeonLoad, "default");
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, markserverString);
            ProfilingUtil.CompleteServer(ProfilingMetric.DungeonLoad, markserverString, "default");
            // The callback runs before the signal and Release; it only clears the busy flag, so
            // the coroutine moves on in a later frame and finds no more steps.
            callback(true, string.Empty);
            this.BattleConfigureSignal.Dispatch();
            base.Release();
        }

        /// <summary>
        /// Points the shared resource pool at the battle container so the pooled VFX and SFX
        /// instances added in later steps belong to the battle scene.
        /// </summary>
        private void SetHolResourcePool(LoadStepCompleteCallback callback)
        {
            HolResourcePool.Instance.Container = BattleContext.BattleContainer;
            callback(true, string.Empty);
        }

        /// <summary>
        /// Not a listed step; OnPreloadBattleCharacters calls it once all animation data is loaded.
        /// With no icon keys it completes at once, otherwise it completes when the atlas callback
        /// count reaches the key count.
        /// </summary>
        private void PreloadSkillIcons(LoadStepCompleteCallback callback)
        {
            if (this._preloadCollection.SkillIconAssetKeys.Count == 0)
            {
                callback(true, string.Empty);
            }
            else
            {
                int preloadCount = 0;
                // Compares against the current key count; for example, with 3 keys the callback
                // fires on the third atlas load.
                Action<UIAtlas> atlasLoadCallback = delegate (UIAtlas atlas) {
                    preloadCount++;
                    if (preloadCount == this._preloadCollection.SkillIconAssetKeys.Count)
                    {
                        callback(true, string.Empty);
                    }
                };
                foreach (string assetKey in this._preloadCollection.SkillIconAssetKeys)
                {
                    // Whitelists the key in the bundle cache before loading it.
                    this.AssetLoader.LoadedBundlesCache.AddWhitelistKey(assetKey);
                    this.AtlasLoader.LoadAtlasForSprite(assetKey, atlasLoadCallback);
                }
            }
        }

        /// <summary>
        /// Warms the character factory by creating each character's game object once and releasing
        /// it straight back. Configs with equipment are only counted here and pushed for the
        /// sequential step.
        /// </summary>
        private void PreloadBattleCharacters(LoadStepCompleteCallback callback)
        {
            ProfilingUtil.MarkServer(ProfilingMetric.DungeonLoad, string.Format("Preload Battle Characters start", new object[0]));
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload Battle Characters start");
            ProfilingUtil.Lap(ProfilingMetric.DungeonLoad, "default");
            // Releases the town's hero instances before the battle characters are created.
            this.TownReleaseHeroInstancesSignal.Dispatch();
            int preloadedCount = 0;
            bool allSuccess = true;
            string errorStr = string.Empty;
            foreach (BattleHeroConfig config in this._preloadCollection.BattleHeroConfigs)
            {
                // Equipped configs count as already handled. For example, with 5 configs of which
                // 2 have equipment, the count is 2 after the loop, and the last of the 3 async
                // loads brings it to 5 and reports.
                if ((config.Equipment != null) && (config.Equipment.Count > 0))
                {
                    preloadedCount++;
                    this._sequentialBattleHeroConfigs.Push(config);
                }
                else
                {
                    // A failed load does not stop the others; it clears allSuccess and records the
                    // failing character's name in errorStr.
                    BattleCharacterProvider.Instance.Factory.CreateCharacterGameObject(config, BattleContext.BattleContainer.gameObject, true, delegate (BattleHeroConfig innerConfig, GameObject characterObject, bool success) {
                        allSuccess = allSuccess && success;
                        preloadedCount++;
                        if (success)
                        {
                            // Releasing on success hands the object back to the factory under its
                            // cache key rather than keeping it in the scene.
                            BattleCharacterProvider.Instance.Factory.ReleaseCharacterGameObject(innerConfig.CacheKey, characterObject);
                        }
                        else
                        {
                            errorStr = "PreloadBattleCharacters error loading " + innerConfig.DisplayName;
                        }
                        if (preloadedCount == this._preloadCollection.BattleHeroConfigs.Count)
                        {
                            ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "battle_char_count", this._preloadCollection.BattleHeroConfigs.Count.ToString());
                            ProfilingUtil.StoreLapData(ProfilingMetric.DungeonLoad, "battle_char_time", "default");
                            callback(allSuccess, errorStr);
                        }
                    });
                }
            }
            // Covers the case where no load is left pending when the loop ends, such as when every
            // config has equipment, so no async callback remains to report completion.
            if (preloadedCount == this._preloadCollection.BattleHeroConfigs.Count)
            {
                ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "battle_char_count", this._preloadCollection.BattleHeroConfigs.Count.ToString());
                ProfilingUtil.StoreLapData(ProfilingMetric.DungeonLoad, "battle_char_time", "default");
                callback(allSuccess, errorStr);
            }
            // An empty collection must fail the load. The check above already reported success for
            // 0 of 0, but onLoadComplete ANDs success, so this call leaves the step failed with
            // this message.
            if (this._preloadCollection.BattleHeroConfigs.Count == 0)
            {
                callback(false, "The dungeon has 0 monsters");
            }
        }

        /// <summary>
        /// Switches the asset loader to async mode, with the concurrency limit set for dungeon
        /// preload, for the duration of the sequential loads, then starts the chain with a clean
        /// success state.
        /// </summary>
        private void PreloadBattleCharactersSequential(LoadStepCompleteCallback callback)
        {
            ProfilingUtil.MarkServer(ProfilingMetric.DungeonLoad, string.Format("Preload Battle Characters Sequential start", new object[0]));
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload Battle Characters Sequential start");
            ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "battle_char_sequential_count", this._sequentialBattleHeroConfigs.Count.ToString());
            ProfilingUtil.Lap(ProfilingMetric.DungeonLoad, "default");
            // These are static settings shared by every AssetLoader user;
            // CreateBattleCharacterSequential sets them back to the sync values once the stack is
            // empty.
            mastermind.hol.common.AssetLoader.UseAsync = true;
            mastermind.hol.common.AssetLoader.MaxConcurrentLoadRequests = StaticGameProp.AsyncMaxConcurrentAssetLoadsDungeonPreload;
            this.CreateBattleCharacterSequential(callback, true, string.Empty);
        }

        /// <summary>
        /// Loads one queued character per call and calls itself again from the factory callback, so
        /// only one character load is in flight at a time. The success flag and last error message
        /// are passed along the chain.
        /// </summary>
        private void CreateBattleCharacterSequential(LoadStepCompleteCallback callback, bool allSuccess, string errorStr)
        {
            // An empty stack ends the chain, including when nothing was queued, so the async
            // loader mode always gets reset before reporting.
            if (this._sequentialBattleHeroConfigs.Count == 0)
            {
                mastermind.hol.common.AssetLoader.UseAsync = false;
                mastermind.hol.common.AssetLoader.MaxConcurrentLoadRequests = StaticGameProp.SyncMaxConcurrentAssetLoads;
                ProfilingUtil.StoreLapData(ProfilingMetric.DungeonLoad, "battle_char_sequential_time", "default");
                callback(allSuccess, errorStr);
            }
            else
            {
                // Pops before loading so the recursive call sees one fewer config; the chain ends
                // after as many loads as configs were queued.
                BattleHeroConfig config = this._sequentialBattleHeroConfigs.Pop();
                BattleCharacterProvider.Instance.Factory.CreateCharacterGameObject(config, BattleContext.BattleContainer.gameObject, true, delegate (BattleHeroConfig innerConfig, GameObject characterObject, bool success) {
                    allSuccess = allSuccess && success;
                    if (success)
                    {
                        BattleCharacterProvider.Instance.Factory.ReleaseCharacterGameObject(innerConfig.CacheKey, characterObject);
                    }
                    else
                    {
                        errorStr = "PreloadBattleCharacters error loading " + innerConfig.DisplayName;
                    }
                    // Continues the chain even after a failure, so every queued character is
                    // attempted before the step reports.
                    this.CreateBattleCharacterSequential(callback, allSuccess, errorStr);
                });
            }
        }

        /// <summary>
        /// Builds a character model for each config and loads its animation data. When the last one
        /// arrives, it preloads skill icons and passes on the result of that loading to the step
        /// callback.
        /// </summary>
        private void OnPreloadBattleCharacters(LoadStepCompleteCallback callback)
        {
            int preloadCount = 0;
            // With an empty collection no callback would ever fire, so this step relies on the
            // Characters step having already failed the load in that case.
            foreach (BattleHeroConfig config in this._preloadCollection.BattleHeroConfigs)
            {
                IBattleCharacter character = BattleCharacterProvider.Instance.Factory.CharacterWithConfig(config);
                // Counts completions rather than order; whichever character finishes last starts
                // the skill icon preload.
                BattleCharacterProvider.Instance.Factory.LoadAnimationData(character, delegate (IBattleCharacter innerCharacter) {
                    preloadCount++;
                    if (preloadCount == this._preloadCollection.BattleHeroConfigs.Count)
                    {
                        this.PreloadSkillIcons(delegate (bool success, string error) {
                            ProfilingUtil.MarkServer(ProfilingMetric.DungeonLoad, string.Format("Preload {0} Battle Characters complete", this._preloadCollection.BattleHeroConfigs.Count));
                            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload Battle Characters complete");
                            callback(success, error);
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Adds the battle music when BGM is on and the reward sounds when SFX is on, then creates
        /// the required number of pooled instances for each sound asset key. The step completes
        /// when every instance load has reported.
        /// </summary>
        private void PreloadSfx(LoadStepCompleteCallback callback)
        {
            ProfilingUtil.Lap(ProfilingMetric.DungeonLoad, "default");
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload SFX start");
            // Only adds the music to the collection; the loading below happens only when SFX is
            // enabled.
            if (UserSettings.Instance.Settings.BgmEnabled)
            {
                IStaticSoundFx levelMusic = this.StaticDataModel.Get<IStaticSoundFx>(StaticGameProp.BattleMusicSfx, null);
                this._preloadCollection.AddSfxInstance(levelMusic);
            }
            if (UserSettings.Instance.Settings.SfxEnabled)
            {
                List<IStaticSoundFx> rewardFxForGameEnd = this.StaticDataModel.GetWhereIdIn<IStaticSoundFx>(new List<int>
                {
                    StaticGameProp.EarnGoldHitSfx,
                    StaticGameProp.EarnChestCommonHitSfx,
                    StaticGameProp.EarnChestUncommonHitSfx,
                    StaticGameProp.EarnChestRareHitSfx,
                    StaticGameProp.EarnChestEpicHitSfx,
                    StaticGameProp.EarnChestLegendaryHitSfx
                }, null);
                this._preloadCollection.AddSfxList(rewardFxForGameEnd);
                this.AssetLoader.LoadedBundlesCache.AddWhitelistKeys(this._preloadCollection.SfxAssetKeys);
                // The total is the sum of the per-key instance counts; for example, counts of 2
                // and 1 give 3 pooled instance loads, each needing its own callback.
                int totalLoadCount = this._preloadCollection.SfxInstanceCounts.Sum(x => x.Value);
                int loadsProcessed = 0;
                int sfxCachedCount = 0;
                foreach (KeyValuePair<string, int> pair2 in this._preloadCollection.SfxInstanceCounts)
                {
                    for (int i = 0; i < pair2.Value; i++)
                    {
                        // Each call adds one instance of the asset to the pool; the cached flag
                        // counts instances that came from the cache, for profiling.
                        HolResourcePool.Instance.AddAssetInstance(pair2.Key, delegate (bool success, bool cached) {
                            loadsProcessed++;
                            if (success && cached)
                            {
                                sfxCachedCount++;
                            }
                            // Only the final instance load reports, marking assets_cached as true
                            // if any instance was cached.
                            if (loadsProcessed == totalLoadCount)
                            {
                                if (sfxCachedCount > 0)
                                {
                                    ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "sfx_cached", "true");
                                    ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "assets_cached", "true");
                                }
                                else
                                {
                                    ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "sfx_cached", "false");
                                }
                                ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "sfx_cache_count", sfxCachedCount.ToString());
                                ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "sfx_load_count", totalLoadCount.ToString());
                                ProfilingUtil.StoreLapData(ProfilingMetric.DungeonLoad, "sfx_load_time", "default");
                                ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload SFX complete");
                                callback(true, string.Empty);
                            }
                        });
                    }
                }
            }
            else
            {
                // With SFX disabled nothing is loaded and the step reports success immediately
                // with a load count of 0.
                ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "sfx_load_count", 0.ToString());
                ProfilingUtil.StoreLapData(ProfilingMetric.DungeonLoad, "sfx_load_time", "default");
                ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload SFX complete");
                callback(true, string.Empty);
            }
        }

        /// <summary>
        /// Adds the tap targeting effects, the reward and target selection effects and the
        /// character blob shadow to the collection, whitelists all VFX keys, then creates pooled
        /// instances per key. It completes once every instance load has reported, in the same way
        /// as PreloadSfx.
        /// </summary>
        private void PreloadVfx(LoadStepCompleteCallback callback)
        {
            ProfilingUtil.Lap(ProfilingMetric.DungeonLoad, "default");
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload VFX start");
            List<IStaticVisualFx> vfxTargetableList = this.StaticDataModel.GetWhereIdIn<IStaticVisualFx>(new List<int>
            {
                StaticGameProp.TapVfxAllySkillTarget,
                StaticGameProp.TapVfxAoe,
                StaticGameProp.TapVfxAutoAttack,
                StaticGameProp.TapVfxEnemySkillTarget,
                StaticGameProp.TapVfxGround
            }, null);
            this._preloadCollection.AddVfxList(vfxTargetableList);
            List<IStaticVisualFx> vfxGameEndList = this.StaticDataModel.GetWhereIdIn<IStaticVisualFx>(new List<int>
            {
                StaticGameProp.EarnGoldFx,
                StaticGameProp.EarnGoldHitFx,
                StaticGameProp.EarnChestCommonFx,
                StaticGameProp.EarnChestCommonHitFx,
                StaticGameProp.EarnChestUncommonFx,
                StaticGameProp.EarnChestUncommonHitFx,
                StaticGameProp.EarnChestRareFx,
                StaticGameProp.EarnChestRareHitFx,
                StaticGameProp.EarnChestEpicFx,
                StaticGameProp.EarnChestEpicHitFx,
                StaticGameProp.EarnChestLegendaryFx,
                StaticGameProp.EarnChestLegendaryHitFx,
                StaticGameProp.TargetAllyFx,
                StaticGameProp.TargetEnemyFx,
                StaticGameProp.TargetAllySelectedFx,
                StaticGameProp.TargetEnemySelectedFx
            }, null);
            this._preloadCollection.AddVfxList(vfxGameEndList);
            // The blob shadow is added as an instance through AddVfxInstance, unlike the two lists
            // above.
            IStaticVisualFx blobShadowFx = this.StaticDataModel.Get<IStaticVisualFx>(StaticGameProp.CharacterBlobShadowVfx, null);
            this._preloadCollection.AddVfxInstance(blobShadowFx);
            this.AssetLoader.LoadedBundlesCache.AddWhitelistKeys(this._preloadCollection.VfxAssetKeys);
            // Sums the per-key instance counts to know how many pool callbacks to wait for before
            // completing.
            int totalLoadCount = this._preloadCollection.VfxInstanceCounts.Sum((Func<KeyValuePair<string, int>, int>)((x) => x.Value));
            int loadsProcessed = 0;
            int vfxCachedCount = 0;
            foreach (KeyValuePair<string, int> pair2 in this._preloadCollection.VfxInstanceCounts)
            {
                for (int i = 0; i < pair2.Value; i++)
                {
                    // Each callback counts one processed load; instances that were both loaded and
                    // cached are counted for profiling.
                    HolResourcePool.Instance.AddAssetInstance(pair2.Key, delegate (bool success, bool cached) {
                        loadsProcessed++;
                        if (success && cached)
                        {
                            vfxCachedCount++;
                        }
                        if (loadsProcessed == totalLoadCount)
                        {
                            if (vfxCachedCount > 0)
                            {
                                ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "vfx_cached", "true");
                                ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "assets_cached", "true");
                            }
                            else
                            {
                                ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "vfx_cached", "false");
                            }
                            ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "vfx_cache_count", vfxCachedCount.ToString());
                            ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "vfx_load_count", totalLoadCount.ToString());
                            ProfilingUtil.StoreLapData(ProfilingMetric.DungeonLoad, "vfx_load_time", "default");
                            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload VFX complete");
                            callback(true, string.Empty);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Applies the dungeon's arena size and ambient light, then loads the level prefab and its
        /// lightmap together. It replaces the scene's ground with the new level and appends the
        /// lightmap to the scene's lightmap list.
        /// </summary>
        private void PreloadEnvironment(LoadStepCompleteCallback callback)
        {
            ProfilingUtil.Lap(ProfilingMetric.DungeonLoad, "default");
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload level prefab and lightmap start");
            IStaticDungeon dungeon = this.DungeonModel.GameMode.StaticDungeon;
            MMColor levelAmbientColor = dungeon.LevelAmbientColor;
            int arenaHeight = dungeon.ArenaHeight;
            int arenaWidth = dungeon.ArenaWidth;
            // The battle model and the arena bounds signal both receive the same width and height
            // from the static dungeon.
            this.BattleModel.ArenaWidth = arenaWidth;
            this.BattleModel.ArenaHeight = arenaHeight;
            Color color = MMColor.ToColor(levelAmbientColor);
            this.SetArenaBoundsSignal.Dispatch(arenaWidth, arenaHeight);
            RenderSettings.ambientLight = color;
            // Both environment keys are whitelisted in the bundle cache before the combined load
            // below.
            this.AssetLoader.LoadedBundlesCache.AddWhitelistKey(this._preloadCollection.EnvLevelAssetName);
            this.AssetLoader.LoadedBundlesCache.AddWhitelistKey(this._preloadCollection.EnvLightmapAssetName);
            this.AssetLoader.GetLoadedAssetsByKeys(new List<string> { this._preloadCollection.EnvLevelAssetName, this._preloadCollection.EnvLightmapAssetName }, delegate (Dictionary<string, ILoadedAsset> loadedAssets, int numCached) {
                // A missing or null level bundle, or one without a GameObject asset, fails the
                // step; the lightmap on its own is not required to succeed.
                if (!loadedAssets.ContainsKey(this._preloadCollection.EnvLevelAssetName))
                {
                    callback(false, "Env failed to load " + this._preloadCollection.EnvLevelAssetName);
                }
                else
                {
                    ILoadedAsset envBundle = loadedAssets[this._preloadCollection.EnvLevelAssetName];
                    if (envBundle == null)
                    {
                        callback(false, "Env failed to load bundle" + this._preloadCollection.EnvLevelAssetName);
                    }
                    else
                    {
                        GameObject levelAsset = (GameObject)envBundle.AssetByType(typeof(GameObject));
                        GameObject dungeonGround = null;
                        if (levelAsset != null)
                        {
                            // Destroys any existing object tagged as Ground before adding the new
                            // level, so the scene holds only the newly instantiated ground under
                            // that tag.
                            GameObject result = GameObject.FindGameObjectWithTag(BattleElement.Ground.ToString());
                            if (result != null)
                            {
                                UnityEngine.Object.Destroy(result);
                            }
                            // The instance is parented to the battle container and handed to the
                            // battle game controller as its ground.
                            dungeonGround = (GameObject)UnityEngine.Object.Instantiate(levelAsset);
                            dungeonGround.transform.parent = BattleContext.BattleContainer;
                            this.BattleGameController.Ground = dungeonGround;
                        }
                        else
                        {
                            callback(false, "Env failed to load level prefab " + this._preloadCollection.EnvLevelAssetName);
                            return;
                        }
                        // Indexes the lightmap entry directly; only a null entry skips the
                        // lightmap setup.
                        var envLightMapBundle = loadedAssets[this._preloadCollection.EnvLightmapAssetName];
                        if (envLightMapBundle != null)
                        {
                            Texture2D lightMapTexture = (Texture2D)envLightMapBundle.AssetByType(typeof(Texture2D));
                            if (lightMapTexture != null)
                            {
                                // Appends the new lightmap after the existing ones. For example,
                                // with 2 existing lightmaps the index starts at 1, the array gets
                                // 3 slots, slots 0 and 1 are copied, and the new lightmap lands in
                                // slot 2, which is the index later given to the ground renderer.
                                int lightmapindex = LightmapSettings.lightmaps.Length - 1;
                                LightmapData[] destinationArray = new LightmapData[lightmapindex + 2];
                                for (int j = 0; j < LightmapSettings.lightmaps.Length; j++)
                                {
                                    destinationArray[j] = LightmapSettings.lightmaps[j];
                                }
                                destinationArray[lightmapindex + 1] = new LightmapData();
                                // Single mode uses one lightmap texture per entry, which is set
                                // through lightmapFar.
                                LightmapSettings.lightmapsMode = LightmapsMode.Single;
                                LightmapData newLightmap = new LightmapData();
                                newLightmap.lightmapFar = lightMapTexture;
                                lightmapindex++;
                                destinationArray[lightmapindex] = newLightmap;
                                LightmapSettings.lightmaps = destinationArray;
                                this.DungeonModel.LightmapIsLoaded = true;
                                // The bundle's text asset holds JSON for a Vector4 tiling and
                                // offset. It is applied to the first MeshRenderer under the new
                                // ground, which points at the appended lightmap index.
                                TextAsset lightMapValues = (TextAsset)envLightMapBundle.AssetByType(typeof(TextAsset));
                                if (lightMapValues != null)
                                {
                                    Vector4 TilingOffset = JsonConvert.DeserializeObject<Vector4>(lightMapValues.text);
                                    MeshRenderer meshRenderer = dungeonGround.GetComponentInChildren<MeshRenderer>();
                                    meshRenderer.lightmapIndex = lightmapindex;
                                    meshRenderer.lightmapTilingOffset = TilingOffset;
                                    // Any existing Ground binding is removed first, then the new
                                    // ground is bound under the Ground name; this rebinding only
                                    // happens when the lightmap text asset is present.
                                    if (this.injectionBinder.GetBinding<GameObject>(BattleElement.Ground) != null)
                                    {
                                        this.injectionBinder.Unbind<GameObject>(BattleElement.Ground);
                                    }
                                    this.injectionBinder.Bind<GameObject>().ToValue(dungeonGround).ToName(BattleElement.Ground);
                                }
                            }
                            else
                            {
                                // Records that no lightmap texture was found in the bundle, so the
                                // dungeon model does not report it as loaded.
                                this.DungeonModel.LightmapIsLoaded = false;
                            }
                        }
                        // Any cached environment asset marks the whole dungeon load as using
                        // cached assets for profiling.
                        if (numCached > 0)
                        {
                            ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "env_cached", "true");
                            ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "assets_cached", "true");
                        }
                        else
                        {
                            ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "env_cached", "false");
                        }
                        ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "env_cache_count", numCached.ToString());
                        // The load count is fixed at 2 because exactly two keys, the level and the
                        // lightmap, are requested.
                        ProfilingUtil.StoreData(ProfilingMetric.DungeonLoad, "env_load_count", 2.ToString());
                        ProfilingUtil.StoreLapData(ProfilingMetric.DungeonLoad, "env_load_time", "default");
                        ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "Preload level prefab and lightmap complete");
                        callback(true, string.Empty);
                    }
                }
            });
        }

        /// <summary>
        /// Injected by the context framework before Execute runs, as are all the properties below;
        /// the views are resolved by their BattleElement names.
        /// </summary>
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        [Inject]
        public IBattleModel BattleModel { get; set; }

        [Inject]
        public BattleRunner BattleRunner { get; set; }

        [Inject]
        public IBattleTimer BattleTimer { get; set; }

        [Inject]
        public IBattleGameController BattleGameController { get; set; }

        [Inject]
        public BattleConfigureSignal BattleConfigureSignal { get; set; }

        [Inject]
        public SimDungeonSignal SimDungeonSignal { get; set; }

        [Inject]
        public SetArenaBoundsSignal SetArenaBoundsSignal { get; set; }

        [Inject]
        public LoadingProgressSignal LoadingProgressSignal { get; set; }

        [Inject]
        public RetreatDungeonSignal RetreatDungeonSignal { get; set; }

        [Inject]
        public IAssetLoader AssetLoader { get; set; }

        [Inject]
        public IStaticDataModel StaticDataModel { get; set; }

        /// <summary>
        /// The loading view is also what PreloadAssets waits on, so it must be made active before
        /// the loading steps begin.
        /// </summary>
        [Inject(BattleElement.BattleLoadingView)]
        public BattleLoadingView BattleLoadingView { get; set; }

        [Inject(BattleElement.BattleResumingView)]
        public BattleResumingView BattleResumingView { get; set; }

        [Inject(BattleElement.BattleHudView)]
        public mastermind.hol.battle.view.BattleHudView BattleHudView { get; set; }

        [Inject(BattleElement.BattleStartView)]
        public BattleStartView BattleStartView { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public ITutorialController TutorialController { get; set; }

        [Inject]
        public IAtlasLoader AtlasLoader { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IQualitySettingsManager QualitySettingsManager { get; set; }

        [Inject]
        public TownReleaseHeroInstancesSignal TownReleaseHeroInstancesSignal { get; set; }
    }
}
