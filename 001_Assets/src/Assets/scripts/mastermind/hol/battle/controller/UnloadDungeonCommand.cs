/*
 * Tears down a finished or abandoned dungeon and restores the town state. It runs as one
 * synchronous sequence. It stops the battle and hides the start view, and drops the ground
 * binding. It resets the resource pool and returns non-summoned player heroes to the character
 * factory, then destroys everything left in the battle container. It removes the dungeon lightmap,
 * disposes the runner and resets the models, unloads scenes, restores asset loader caching and
 * async loading, and discards any replay recording. Finally it asks the town to repopulate the
 * player's heroes.
 */
using Assets.scripts.mastermind.hol.battle.view;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.main;
using Assets.scripts.mastermind.hol.replaykit;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.battle;
using mastermind.hol.battle.controller;
using mastermind.hol.battle.model;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.hol.util;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.battle.controller {
    public class UnloadDungeonCommand : Command {
        [Inject]
        public BattleRunner BattleRunner { get; set; }

        [Inject(BattleElement.BattleStartView)]
        public BattleStartView BattleStartView { get; set; }

        [Inject("RootSceneManager")]
        public ISceneManager RootSceneManager { get; set; }

        [Inject]
        public IBattleModel BattleModel { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IBattleGameController BattleGameController { get; set; }

        [Inject]
        public IAssetLoader AssetLoader { get; set; }

        [Inject]
        public TownPopulatePlayerHeroesSignal TownPopulatePlayerHeroesSignal { get; set; }

        [Inject]
        public IQualitySettingsManager QualitySettingsManager { get; set; }

        public override void Execute() {
            // Switches back to the UI frame rate.
            Application.targetFrameRate = QualitySettingsManager.UiTargetFrameRate();
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "UnloadDungeonCommand Start");
            BattleProxy.Instance.StopBattle();
            BattleStartView.gameObject.SetActive(false);
            BattleGameController.Ground = null;
            // Clears both the controller's reference and the injection binding, so later
            // injections do not receive the old ground object.
            injectionBinder.Unbind<GameObject>(BattleElement.Ground);
            HolResourcePool.Instance.Clear();
            // From here on, pooled objects are parented under the app-level pool container rather
            // than battle objects.
            HolResourcePool.Instance.Container = MainContext.AppPoolContainer;
            BattleCharacterProvider.Instance.Factory.ClearCharacterCache();
            // Selection is cleared for every player character, but summoned ones are then skipped
            // and not handed back to the factory.
            foreach (IBattleCharacter battleCharacter in BattleModel.PlayerCharacters) {
                battleCharacter.IsSelected = false;

                if (!battleCharacter.SummonedBy.IsEmpty()) {
                    continue;
                }

                // The cast requires each non-summoned player character to be a HolBattleCharacter;
                // any other type throws InvalidCastException.
                var holCharacter = (HolBattleCharacter) battleCharacter;
                var battleCharacterView = holCharacter.gameObject.GetComponent<BattleCharacterView>();
                if (battleCharacterView != null) {
                    battleCharacterView.UnregisterFromContext();
                }
                // Moves the hero out of the battle container before release, because the next loop
                // destroys every child of that container.
                holCharacter.gameObject.transform.parent = MainContext.AppPoolContainer;
                BattleCharacterProvider.Instance.Factory.ReleaseCharacterGameObject(holCharacter);
            }
            foreach (Transform t in BattleContext.BattleContainer) {
                Object.Destroy(t.gameObject);
            }
		
            // Drops the last lightmap entry; for example, 4 loaded lightmaps become the first 3.
            if (DungeonModel.LightmapIsLoaded) {
                var length = LightmapSettings.lightmaps.Length - 1;
                var lightmaps = new LightmapData[length];
                for (var i = 0; i < length; i++) {
                    lightmaps[i] = LightmapSettings.lightmaps[i];
                }
                LightmapSettings.lightmaps = lightmaps;
                DungeonModel.LightmapIsLoaded = false;
            }
            
            // The runner is disposed before the battle and dungeon models are reset.
            BattleRunner.Dispose();
            BattleModel.Reset();
            DungeonModel.Reset();
            RootSceneManager.UnloadAllScenes(false);
            // Restores normal bundle cache behaviour: the whitelist is cleared and automatic
            // management and flushing are re-enabled.
            AssetLoader.LoadedBundlesCache.ClearWhitelist();
            AssetLoader.AutoCacheManagementEnabled = true;
            AssetLoader.CanFlush = true;
            // A recording is discarded only when replays are enabled, this dungeon asked for a
            // replay, and recording is actually running.
            if (StaticGameProp.EnableBattleReplays && 
                DungeonModel.RecordBattleReplay &&
                MMReplayKitBridge.Instance.IsCurrentlyRecording()) 
            {
                MMReplayKitBridge.Instance.StopScreenRecordingAndDiscardRecording();
            }
            // The global:: path targets the static AssetLoader class, not the injected AssetLoader
            // property of the same name.
            global::mastermind.hol.common.AssetLoader.UseAsync = true;
            global::mastermind.hol.common.AssetLoader.MaxConcurrentLoadRequests = StaticGameProp.AsyncMaxConcurrentAssetLoads;
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.DungeonLoad, "UnloadDungeonCommand Complete");

            // The empty callback means nothing waits for the town heroes to finish populating.
            TownPopulatePlayerHeroesSignal.Dispatch(RemoteDataModel.PlayerHeroList.Heroes, () => { });

            MMProfiler.Instance.EnableFPSCounter = true;
        }
    }
}
