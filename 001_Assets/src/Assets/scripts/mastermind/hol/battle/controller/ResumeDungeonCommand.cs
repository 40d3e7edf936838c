/*
 * Decides whether saved dungeon progress can be kept, then always moves on to loading the battle
 * scene. The saved settings are thrown away if they fail to load, were written by a different
 * client bundle version, were built from a different static data version, or fail their own
 * validation. Whatever happens to the saved data, the injected game mode is copied onto the
 * dungeon model and LoadBattleSceneSignal is dispatched.
 */
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.battle.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.main;
using mastermind.hol.util;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.battle.controller {
    public class ResumeDungeonCommand : Command {
        [Inject]
        public IGameMode GameMode { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public LoadBattleSceneSignal LoadBattleSceneSignal { get; set; }

        [Inject]
        public DontResumeDungeonSignal DontResumeDungeonSignal { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        public override void Execute() {
            ProfilingUtil.StartServer(ProfilingMetric.DungeonLoad, "Resume dungeon start");
            // Each else-if is reached only when the earlier checks passed, so the version reads
            // below can rely on Settings having loaded.
            if (!PersistentDungeonData.Instance.LoadPersistentSettingsJson()) {
                Logger.Log("No Persistent dungeon data found");
                PersistentDungeonData.Instance.Clear();
            }
            else if (PersistentDungeonData.Instance.Settings.ClientBundleVersion != MMBridge.Instance.GetBundleVersion()) {
                Logger.Log("Client Version Mismatch " + PersistentDungeonData.Instance.Settings.ClientBundleVersion + " vs " + MMBridge.Instance.GetBundleVersion());
                PersistentDungeonData.Instance.Clear();
            }
            else if (PersistentDungeonData.Instance.Settings.DataVersion != StaticDataModel.Instance.Version) {
                Logger.Log("Data Version Mismatch " + PersistentDungeonData.Instance.Settings.DataVersion + " vs " + StaticDataModel.Instance.Version);
                PersistentDungeonData.Instance.Clear();
            }
            else if (!PersistentDungeonData.Instance.Settings.Validate()) {
                PersistentDungeonData.Instance.Clear();
            }
            ProfilingUtil.Mark(ProfilingMetric.DungeonLoad, "Resume dungeon complete");
            // The game mode is set before the dispatch so that whatever the signal starts sees the
            // current mode on the dungeon model.
            DungeonModel.GameMode = GameMode;
            LoadBattleSceneSignal.Dispatch();
        }
    }
}
