/*
 * Runs the client startup steps and a device quality check. MainStartupCommand retains itself,
 * loads the loader scene, then loads persisted settings. In prod it requests game metadata
 * directly. Elsewhere it first fetches the server list, merges it with the configured servers, and
 * may show a server picker whose OK button starts the metadata request. A successful metadata
 * response dispatches the login signal, while a failure outside prod reopens the picker, and
 * Release runs after each response. QualityProfilerCommand either applies a saved quality level or
 * measures average FPS for a set time and may schedule a quality drop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net.clientutil;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.settings.model;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.net;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.gamedata.util;
using mastermind.hol.battle;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.net;
using mastermind.hol.local_notifications;
using mastermind.hol.util;
using strange.extensions.command.impl;
using UnityEngine;
using Logger = mastermind.core.util.Logger;
 
namespace mastermind.hol.main
{
    public class MainStartupCommand : Command
    {
        [Inject("RootSceneManager")]
        public ISceneManager SceneManager { get; set; }
        [Inject]
        public IPopupManager PopupManager { get; set; }
        [Inject]
        public IAssetLoader AssetLoader { get; set; }
        [Inject]
        public LoadDataAndLoginSignal LoadDataAndLoginSignal { get; set; }
        [Inject]
        public LoadDataSignal LoadDataSignal { get; set; }
        [Inject]
        public MemoryWarningSignal MemoryWarningSignal { get; set; }
        [Inject("RootSceneManager")]
        public ISceneManager        RootSceneManager { get; set; }
        [Inject("ContentSceneManager")]
        public ISceneManager        ContentSceneManager { get; set; }
        [Inject]
        public IQualitySettingsManager    QualitySettingsManager { get; set; }
        [Inject]
        public LoadingProgressSignal    LoadingProgressSignal { get; set; }
        
        /// <summary>
        /// Device quality settings are applied before the UI frame rate is read from the same
        /// manager.
        /// </summary>
        public override void Execute()
        {
            QualitySettingsManager.ApplyDeviceQualitySettings();
            Application.targetFrameRate = QualitySettingsManager.UiTargetFrameRate();
            
            // Retain keeps the command alive after Execute returns, through the scene load and
            // server callbacks. The matching Release is in OnGameMetadata.
            Retain();
            ContentSceneManager.UnloadAllScenes(destroy:false);
            LocalizationModel.Instance.LoadEmbeddedStrings(EmbeddedStringsLoader.LoadLocalizations(), EmbeddedStringsLoader.LoadTranslations());
            RootSceneManager.LoadLevel("loader", OnLoaderSceneLoaded, null, true);
        }
 
        /// <summary>
        /// In prod the server list request is skipped: app settings are loaded with forced defaults
        /// and the flow continues straight to OnServerPickerOkTapped, whose dismiss finds no picker
        /// open there.
        /// </summary>
        private void OnLoaderSceneLoaded(GameObject rootGameObject)
        {
            LoadingSettings.Instance.LoadPersistentSettingsJson(); // default
            LoadingProgressSignal.Dispatch(LoadingSequence.PrepareServer);
            PersistentIanData.Instance.LoadPersistentSettingsJson(); // default
            UserSettings.Instance.LoadPersistentSettingsJson(); // default

            if (AppSettings.Instance.IsProdEnv())
            {
                LoadAppSettings(true);
                OnServerPickerOkTapped();
            }
            else
            {
                new ListServersServerCommand(OnListServersComplete).StartRequest();
            }
        }
        
        /// <summary>
        /// The resource name is the persistent settings filename up to its first '.', so
        /// "settings.json" loads the "settings" TextAsset. Outside prod, and only when enabled, a
        /// DebugMemoryWarnings component on "SharedComponents" is reused or added and then wired to
        /// the memory warning signal.
        /// </summary>
        private void LoadAppSettings(bool forceDefault = false)
        {
            var defaultSettings = Resources.Load<TextAsset>(AppSettings.Instance.PersistentSettingsFilename().Split('.')[0]);
            AppSettings.Instance.LoadPersistentSettingsJson(defaultSettings.text, forceDefault);

            if (AppSettings.Instance.Settings.DebugMemoryWarningsEnabled &&
                !AppSettings.Instance.IsProdEnv())
            {
                var sharedComponents = GameObject.Find("SharedComponents");
                if (sharedComponents != null)
                {
                    var memoryWarnings = sharedComponents.GetComponent<DebugMemoryWarnings>();
                    if (memoryWarnings == null)
                    {
                        memoryWarnings = sharedComponents.AddComponent<DebugMemoryWarnings>();
                    }

                    memoryWarnings.MemoryWarningSignal = MemoryWarningSignal;
                    memoryWarnings.EnableWarnings = AppSettings.Instance.Settings.DebugMemoryWarningsEnabled;
                }
            }
        }
        
        /// <summary>
        /// resetServerUrl stays true only when stored server URLs exist and include every URL from
        /// the bundled defaults and every URL returned by the server. Trace: stored {A, B},
        /// defaults {A}, returned {A, C}; C is missing, so the flag becomes false and the list is
        /// rebuilt.
        /// </summary>
        private void OnListServersComplete(bool success, List<ServerConfig> serverList)
        {
            BattleDebugSettings.Instance.LoadPersistentSettingsJson();
            LoadAppSettings();

            var resetServerUrl = true;

            if (AppSettings.Instance.Settings.ServerUrl != null)
            {
                // A separate AppSettings instance is loaded with forced defaults only for
                // comparison, so AppSettings.Instance is not changed here.
                var defaultSettings =
                    Resources.Load<TextAsset>(AppSettings.Instance.PersistentSettingsFilename().Split('.')[0]);
                var settings = new AppSettings();
                settings.LoadPersistentSettingsJson(defaultSettings.text, true);

                foreach (var serverConfig in settings.Settings.ServerUrl)
                {
                    if (AppSettings.Instance.Settings.ServerUrl.FirstOrDefault(x => x.Url == serverConfig.Url) ==
                        null)
                    {
                        resetServerUrl = false;
                        break;
                    }
                }

                foreach (var serverConfig in serverList)
                {
                    if (AppSettings.Instance.Settings.ServerUrl.FirstOrDefault(x => x.Url == serverConfig.Url) ==
                        null)
                    {
                        resetServerUrl = false;
                        break;
                    }
                }
            }
            else
            {
                // With no stored URLs, the list is always rebuilt.
                resetServerUrl = false;
            }

            // Rebuilt list: the returned servers come first, followed by the URLs present after
            // the forced reload. In the trace that gives [A, C, A], and duplicates are kept.
            // ServerUrl[0], logged later, is therefore the first returned server.
            if (!resetServerUrl)
            {
                LoadAppSettings(true);
                if (AppSettings.Instance.Settings.ServerUrl != null)
                {
                    serverList.AddRange(AppSettings.Instance.Settings.ServerUrl);
                }

                AppSettings.Instance.Settings.ServerUrl = serverList;
            }

            // Outside prod, the picker appears whenever the list was rebuilt or the request
            // failed. Otherwise a successful request continues straight to metadata.
            if (!AppSettings.Instance.IsProdEnv() && (!resetServerUrl || !success))
            {
                var popup = PopupManager.LoadPopup<ServerPickerPopupView>(Popups.ServerPicker);
                popup.OkTappedSignal.AddListener(OnServerPickerOkTapped);
            }
            else if (success)
            {
                OnServerPickerOkTapped();
            }
        }

        /// <summary>
        /// This is reached from the picker's OK signal, from the prod path and after a successful
        /// server list. It starts the metadata timing marks before sending the request.
        /// </summary>
        private void OnServerPickerOkTapped()
        {
            PopupManager.DismissPopup<ServerPickerPopupView>();
            ProfilingUtil.StartServer(ProfilingMetric.StartupLoad, "Metadata load start");
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Metadata load start");

            LoadingProgressSignal.Dispatch(LoadingSequence.ReqGameMeta);
            new GetGameMetadataServerCommand(OnGameMetadata).StartRequest();
        }
        
        /// <summary>
        /// On success, all popups are dismissed and ServerUrl must hold at least one entry for the
        /// log line. Local notifications are cancelled after login is dispatched. On failure
        /// outside prod, the picker is shown again with a listener that retries the request.
        /// </summary>
        private void OnGameMetadata(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                Logger.Log("game metadata loaded = " + RemoteDataModel.Instance.GameMetadata);

                Logger.RegisterServerLogProvider(new ServerLogProvider());
                PopupManager.DismissAllPopups();
                ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Metadata load complete");
                ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Metadata load complete");

                Logger.Log("Connecting to server: {0}", AppSettings.Instance.Settings.ServerUrl[0].Url);
                LoadDataAndLoginSignal.Dispatch();

                LocalNotificationManager.CancelNotifications();
            }
            else if (!AppSettings.Instance.IsProdEnv())
            {
                var popup = PopupManager.LoadPopup<ServerPickerPopupView>(Popups.ServerPicker);
                popup.OkTappedSignal.AddListener(OnServerPickerOkTapped);
            }

            Release();
        }
    }

    /// <summary>
    /// A non-empty saved DeviceQualitySetting is applied directly and no measurement runs.
    /// Otherwise the coroutine is started on ThreadHelper.Instance, so it keeps running after
    /// Execute returns, without Retain.
    /// </summary>
    public class QualityProfilerCommand : Command
    {
        [Inject]
        public IQualitySettingsManager        QualitySettingsManager { get; set; }

        public override void Execute()
        {
            if (!String.IsNullOrEmpty(AppSettings.Instance.Settings.DeviceQualitySetting))
            {
                QualitySettingsManager.SetQualityLevelTo(AppSettings.Instance.Settings.DeviceQualitySetting);
                return;
            }
            Logger.Log("[QualityProfilerCommand::Execute]");
            ThreadHelper.Instance.StartCoroutine(MeasurePerformance());
        }

        /// <summary>
        /// After waiting the configured number of seconds, the average FPS is compared inclusively
        /// against the minimum. For example, with a minimum of 20, an average of exactly 20
        /// schedules a drop, while an average of 21 leaves quality unchanged.
        /// </summary>
        private IEnumerator MeasurePerformance()
        {
            yield return new WaitForSeconds(StaticGameProp.AndroidProfilerDurationSeconds);
            var avgFPS = MMProfiler.Instance.GetAverageFPS();
            Logger.Log("[QualityProfilerCommand] MMProfiler.Instance.GetAverageFPS() = {0}", avgFPS);
            if (avgFPS <= StaticGameProp.AndroidFpsMinimum)
            {
                QualitySettingsManager.ScheduleQualityDrop();
            }
        }
    }
}
