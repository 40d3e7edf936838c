/*
 * Shows the player's ID and version numbers, and builds a scrolling table of settings rows from
 * prefabs. The normal rows are the player name, an optional language row, third-party sign-in and
 * achievements rows, and a toggle for each bool `UserSetting` property that has a display name,
 * followed by the support, privacy and terms buttons. `RefreshSettings` rebuilds the rows on
 * enable and whenever the player or locale events fire; `OnEnable` subscribes those events and
 * `OnDisable` and `OnDestroy` unsubscribe them. Outside production, a debug button swaps the table
 * for app-setting, battle-flag and test-action rows, and tapping it again rebuilds the normal rows
 * through `OnEnable`. Edits go into the settings singletons at once and are flushed when the popup
 * is closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.gamecenter;
using Assets.scripts.mastermind.hol.net.debuging;
using Assets.scripts.mastermind.hol.popups.howtoget;
using Assets.scripts.mastermind.hol.settings;
using Assets.scripts.mastermind.hol.settings.model;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.hol.settings;
using mastermind.hol.util;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using UnityEngine;
// ReSharper disable InconsistentNaming

namespace Assets.scripts.mastermind.hol.popups
{
    public class SettingsPopupView : PopupView
    {
        [SerializeField]
        public UILabel PlayerLabel;

        [SerializeField]
        public UILabel BuildVersionLabel;

        [SerializeField]
        public UILabel DataVersionLabel;

        [SerializeField]
        public UILabel AssetVersionLabel;

        /// <summary>
        /// Parent of every generated row. `RefreshSettings` and `ToggleDebugSettings` empty it with
        /// `ClearUserSettingsTable` before adding their own rows.
        /// </summary>
        [SerializeField]
        public UITable UserSettingsTable;

        [SerializeField]
        public UIScrollView SettingsScrollView;

        [SerializeField]
        public UIButton DebugSettingsButton;

        /// <summary>
        /// The support, privacy and terms buttons are children of the table. Clearing the table
        /// hides them instead of destroying them, and `RefreshSettings` moves them back to the end.
        /// </summary>
        [SerializeField]
        public UIButton SupportButton;

        [SerializeField]
        public UIButton PrivacyButton;

        [SerializeField]
        public UIButton ToSButton;

        /// <summary>
        /// Dispatched only when the Okay button is tapped on the reset-player confirmation popup in
        /// the debug view.
        /// </summary>
        internal Signal ResetPlayerSignal = new Signal();

        /// <summary>
        /// True while the table holds debug rows; each tap of the debug button flips it and picks
        /// which set of rows to build.
        /// </summary>
        private bool _debugSettings;

        /// <summary>
        /// Wires the fixed buttons and fills the four header labels once. These labels are not
        /// rebuilt when the locale changes; only the table rows are.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            EventDelegate.Add(SupportButton.onClick, SupportButtonTapped);
            EventDelegate.Add(PrivacyButton.onClick, PrivacyPolicyButtonTapped);
            EventDelegate.Add(ToSButton.onClick, TermsOfServiceButtonTapped);

            // In production the debug button is hidden and never gets a click handler, so the
            // debug rows cannot be reached there.
            if (AppSettings.Instance.IsProdEnv())
            {
                DebugSettingsButton.gameObject.SetActive(false);
            }
            else
            {
                EventDelegate.Add(DebugSettingsButton.onClick, ToggleDebugSettings);
            }

            PlayerLabel.SetKey("SETTINGS_PLAYER", RemoteDataModel.Instance.Player.Id);
            BuildVersionLabel.SetKey("SETTINGS_VERSION", MMBridge.Instance.GetBundleShortVersion(), MMBridge.Instance.GetBundleVersion());
            DataVersionLabel.SetKey("SETTINGS_DATAVERSION", StaticDataModel.Instance.Version);
            AssetVersionLabel.SetKey("SETTINGS_ASSETSVERSION", AssetLoader.ManifestVersion);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            RemoteDataModel.Instance.PlayerChanged += RefreshSettings;
            LocalizationModel.Instance.LocaleChanged += RefreshSettings;
            // Builds the rows as soon as the popup becomes active. The null sender and args are
            // fine because `RefreshSettings` never reads them.
            RefreshSettings(null, null);
        }

        protected override void OnDisable()
        {
            // Both `OnDisable` and `OnDestroy` unsubscribe. Removing a delegate that is not in a
            // standard event's list leaves the event unchanged, so the second removal does no
            // harm.
            RemoteDataModel.Instance.PlayerChanged -= RefreshSettings;
            LocalizationModel.Instance.LocaleChanged -= RefreshSettings;
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            RemoteDataModel.Instance.PlayerChanged -= RefreshSettings;
            LocalizationModel.Instance.LocaleChanged -= RefreshSettings;
            base.OnDestroy();
        }

        /// <summary>
        /// Hides the three persistent buttons and destroys every other child. The buttons must
        /// survive because `Start` wired their click handlers only once and the serialized fields
        /// still point at them.
        /// </summary>
        private void ClearUserSettingsTable()
        {
            var persistentList = new List<GameObject>
            {
                SupportButton.gameObject,
                PrivacyButton.gameObject,
                ToSButton.gameObject
            };

            UserSettingsTable.GetChildList().ForEach(setting =>
            {
                if (persistentList.Contains(setting.gameObject))
                {
                    setting.gameObject.SetActive(false);
                }
                else
                {
                    NGUITools.Destroy(setting.gameObject);
                }
            });
        }

        /// <summary>
        /// Has the `EventHandler` signature so it can subscribe directly to `PlayerChanged` and
        /// `LocaleChanged`. Rows are added in display order: name, language, sign-in, achievements,
        /// user toggles, then the fixed buttons.
        /// </summary>
        private void RefreshSettings(object sender, EventArgs e)
        {
            // clear
            ClearUserSettingsTable();

            // generate
            var settingsButtonPrefab = Resources.Load<GameObject>(@"scenes/settings/SettingsButtonView");
            // The prefabs are loaded from Resources on every refresh and are only instantiated
            // through `NGUITools.AddChild` under the table.
            var settingsBoolPrefab = Resources.Load<GameObject>(@"scenes/settings/SettingsBoolView");

            // player id
            var playerIdChild = NGUITools.AddChild(UserSettingsTable.gameObject, settingsButtonPrefab);
            var playerId = playerIdChild.GetComponent<SettingsButtonView>();
            playerId.Populate(RemoteDataModel.Instance.Player.PlayerName, "SETTINGS_CHANGENAME", ShowRenamePopup);

            // localization
            if (StaticGameProp.LocalizationEnabled)
            {
                var localeChild = NGUITools.AddChild(UserSettingsTable.gameObject, settingsButtonPrefab);
                var locale = localeChild.GetComponent<SettingsButtonView>();
                // Builds a `CultureInfo` from the stored culture name and takes its native name.
                // `Split('(')[0]` keeps everything before the first parenthesis, trailing space
                // included, and returns the whole name when there is no parenthesis.
                var languageName = new CultureInfo(LocalizationSettings.Instance.Settings.CultureInfoName).NativeName;
                var languageNameSansExtra = languageName.Split('(')[0]; // hack around "English (United States)" on iOS
                locale.Populate(languageNameSansExtra, "SETTINGS_CHANGELOCALE", ShowLocalePopup);
            }

            // google play
            var googlePlayChildPrefab = Resources.Load<GameObject>(@"scenes/settings/SettingsGooglePlayButtonView");
            var googlePlayChild = NGUITools.AddChild(UserSettingsTable.gameObject, googlePlayChildPrefab);
            var googlePlay = googlePlayChild.GetComponent<SettingsButtonView>();

            // The sign-in row's action depends on the state at build time. When signed in, tapping
            // logs out and rebuilds the rows so the row flips to disconnected.
            if (MMThirdPartyLoginBridge.Instance.IsAuthenticated())
            {
                googlePlay.Populate(LocalizationModel.Instance.Get("SETTINGS_GOOGLEPLAY_SIGNIN"), "SETTINGS_CONNECTED", () =>
                {
                    MMThirdPartyLoginBridge.Instance.Logout();
                    RefreshSettings(null, null);
                });
            }
            else
            {
                googlePlay.Populate(LocalizationModel.Instance.Get("SETTINGS_GOOGLEPLAY_SIGNIN"), "SETTINGS_DISCONNECTED", () =>
                {
                    // The handler is declared as null first so the lambda can refer to itself. It
                    // removes itself on the first `OnAuthenticated` and then rebuilds the rows to
                    // show the connected state.
                    EventHandler<ThirdPartyLoginEventArgs> loginCallback = null;
                    loginCallback = (o, args) =>
                    {
                        MMThirdPartyLoginBridge.Instance.OnAuthenticated -= loginCallback;
                        RefreshSettings(null, null);
                    };
                    MMThirdPartyLoginBridge.Instance.OnAuthenticated += loginCallback;
                    MMThirdPartyLoginBridge.Instance.Authenticate(true);
                });
            }

            // google play achievements
            var googlePlayAchievementsChildPrefab = Resources.Load<GameObject>(@"scenes/settings/SettingsGooglePlayAchievementsButtonView");
            var googlePlayAchievementsChild = NGUITools.AddChild(UserSettingsTable.gameObject, googlePlayAchievementsChildPrefab);
            var googlePlayAchievements = googlePlayAchievementsChild.GetComponent<SettingsButtonView>();

            // The achievements row passes an empty button key. Tapping it shows achievements at
            // once when signed in, otherwise it signs in first.
            googlePlayAchievements.Populate(LocalizationModel.Instance.Get("SETTINGS_GOOGLEPLAY_ACHIEVEMENTS"), string.Empty, () =>
            {
                if (MMThirdPartyLoginBridge.Instance.IsAuthenticated())
                {
                    MMThirdPartyLoginBridge.Instance.ShowAchievements();
                }
                else
                {
                    // Same self-removing handler as the sign-in row. After authentication it
                    // rebuilds the rows and only then opens achievements.
                    EventHandler<ThirdPartyLoginEventArgs> loginCallback = null;
                    loginCallback = (o, args) =>
                    {
                        MMThirdPartyLoginBridge.Instance.OnAuthenticated -= loginCallback;
                        RefreshSettings(null, null);
                        MMThirdPartyLoginBridge.Instance.ShowAchievements();
                    };
                    MMThirdPartyLoginBridge.Instance.OnAuthenticated += loginCallback;
                    MMThirdPartyLoginBridge.Instance.Authenticate(true);
                }
            });

            // user settings
            foreach (var prop in typeof(UserSetting).GetProperties())
            {
                if (prop.PropertyType == typeof(bool))
                {
                    var property = prop.GetCustomAttributes(typeof(DisplayNameAttribute), true);
                    if (property.Length > 0)
                    {
                        var userSettingChild = NGUITools.AddChild(UserSettingsTable.gameObject, settingsBoolPrefab);
                        var userSetting = userSettingChild.GetComponent<SettingsBoolView>();
                        userSetting.Populate(((DisplayNameAttribute)property[0]).DisplayName, prop.Name, UserSettings.Instance.Get<bool>(prop.Name));
                        userSetting.ToggledSignal.AddListener(OnUserSettingsChange);
                    }
                }
            }

            // Each `SetAsLastSibling` moves one button to the end in turn, leaving Support,
            // Privacy, ToS after all generated rows. Each is also reactivated, undoing the hide
            // done in `ClearUserSettingsTable`.
            SupportButton.transform.SetAsLastSibling();
            SupportButton.gameObject.SetActive(true);
            PrivacyButton.transform.SetAsLastSibling();
            PrivacyButton.gameObject.SetActive(true);
            ToSButton.transform.SetAsLastSibling();
            ToSButton.gameObject.SetActive(true);

            // Lays the new children out and scrolls back to the start so the rebuilt list is not
            // left at an old scroll offset.
            UserSettingsTable.Reposition();
            SettingsScrollView.ResetPosition();
        }

        /// <summary>
        /// Stores the toggled value under the row's key, then reapplies both audio settings no
        /// matter which toggle changed. Sound volume becomes 1 or 0, and music is started or
        /// stopped. The value reaches storage only on the `Flush` in `OnCloseTapped`.
        /// </summary>
        private void OnUserSettingsChange(SettingsBoolView settingsBoolView)
        {
            UserSettings.Instance.Set(settingsBoolView.Key, settingsBoolView.Toggle.value);
            NGUITools.soundVolume = (UserSettings.Instance.Settings.SfxEnabled) ? 1f : 0f;
            if (UserSettings.Instance.Settings.BgmEnabled)
            {
                SfxManager.PlayMusic(StaticGameProp.UiMusicSfx, false);
            }
            else
            {
                SfxManager.StopMusic(false);
            }
        }

        /// <summary>
        /// Opens the name-entry popup. The current name is prefilled only when
        /// `PlayerNameLastUpdated` is above zero; otherwise `Populate` is not called.
        /// </summary>
        private void ShowRenamePopup()
        {
            var enterNamePopup = PopupManager.Instance.LoadPopup<EnterNamePopupView>(Popups.EnterNamePopupView, false);
            if (RemoteDataModel.Instance.Player.PlayerNameLastUpdated > 0)
            {
                enterNamePopup.Populate(RemoteDataModel.Instance.Player.PlayerName, null, null, null);
            }
        }

        private void ShowLocalePopup()
        {
            PopupManager.Instance.LoadPopup<SettingsLocalePopupView>(Popups.SettingsLocalePopupView, false);
        }

        /// <summary>
        /// Outside production, app and battle debug settings are flushed as well. User settings are
        /// flushed in every environment, all before the base close runs.
        /// </summary>
        protected override void OnCloseTapped()
        {
            if (!AppSettings.Instance.IsProdEnv())
            {
                AppSettings.Instance.Flush();
                BattleDebugSettings.Instance.Flush();
            }

            UserSettings.Instance.Flush();
            base.OnCloseTapped();
        }

        private void SupportButtonTapped()
        {
            MMHelpshift.ShowSupport();
        }

        /// <summary>
        /// The privacy and terms URLs are looked up in the localization table, so each locale can
        /// supply its own link.
        /// </summary>
        private void PrivacyPolicyButtonTapped()
        {
            Application.OpenURL(LocalizationModel.Instance.Get("PRIVACY_POLICY_URL"));
        }

        private void TermsOfServiceButtonTapped()
        {
            Application.OpenURL(LocalizationModel.Instance.Get("TERMS_OF_SERVICE_URL"));
        }

        /// <summary>
        /// On the first tap, clears the table and builds test-action buttons, bool and int app
        /// settings, list settings and battle flags. On the next tap, `OnEnable` resubscribes and
        /// rebuilds the normal rows.
        /// </summary>
        private void ToggleDebugSettings()
        {
            _debugSettings = !_debugSettings;

            if (_debugSettings)
            {
                var settingsBoolPrefab = Resources.Load<GameObject>(@"scenes/settings/SettingsBoolView");
                var settingsIntPrefab = Resources.Load<GameObject>(@"scenes/settings/SettingsIntView");
                var settingsButtonPrefab = Resources.Load<GameObject>(@"scenes/settings/SettingsButtonView");

                ClearUserSettingsTable();

                // reset player
                AddButton(settingsButtonPrefab, "Reset Player", "Reset", () =>
                {
                    var errorPopup = PopupManager.Instance.LoadPopup<ErrorPopupView>(Popups.Error, false);
                    // Names the first `ServerUrl` entry because `OnAppSettingsServerConfigChange`
                    // keeps the chosen server at index 0. The list must have at least one entry
                    // here.
                    var msg = string.Format("Are you sure you want to reset for env: {0}?", AppSettings.Instance.Settings.ServerUrl[0].Name);
                    errorPopup.Populate(null, null, msg, true);
                    // The Okay handler is added to this newly loaded confirmation popup each time
                    // the Reset button is tapped.
                    EventDelegate.Add(errorPopup.OkayButton.onClick, () => ResetPlayerSignal.Dispatch());
                });

                // test native plugin
                AddButton(settingsButtonPrefab, "Test Send Message to Native Plugin", "Test Plugin Message", () =>
                {
                    MMBridge.Instance.SendMessageToiOS("hello from unity!");
                });

                // test deep links
                AddButton(settingsButtonPrefab, "Test deep links", "How To Get", () =>
                {
                    var howToGetPopup = PopupManager.Instance.LoadPopup<HowToGetView>(Popups.HowToGet, false);
                    // Opens the how-to-get popup with a fixed sample list of IDs 1 through 9.
                    howToGetPopup.Populate("Test Item", new List<int> {1, 2, 3, 4, 5, 6, 7, 8, 9});
                });

                // test static data reload
                AddButton(settingsButtonPrefab, "Test Static Data Reload", "Force Reload Now", () =>
                {
                    // The data-updated signal is only dispatched when the first context is a
                    // `SignalContext`; otherwise the tap does nothing.
                    var context = Context.firstContext as SignalContext;
                    if (context != null)
                    {
                        context.injectionBinder.GetInstance<GameDataUpdatedSignal>().Dispatch();
                    }
                });

                // test force client update
                AddButton(settingsButtonPrefab, "Test Force Client Update", "Force Update", () =>
                {
                    new TestForceClientUpdate(null, null).StartRequest();
                });

                // test crash
                AddButton(settingsButtonPrefab, "Test Exceptions", "Crash", () =>
                {
                    MMBridge.Instance.TestCrash();
                });

                // app config bool settings
                foreach (var prop in AppSettings.Instance.All())
                {
                    if (prop.PropertyType == typeof(bool))
                    {
                        var settingsChild = NGUITools.AddChild(UserSettingsTable.gameObject, settingsBoolPrefab);
                        var settingsBoolView = settingsChild.GetComponent<SettingsBoolView>();
                        settingsBoolView.Populate(prop.Name, AppSettings.Instance.Get<bool>(prop.Name));
                        settingsBoolView.ToggledSignal.AddListener(OnAppSettingsChange);
                        // The memory-warning row is applied once as it is built, so the shared
                        // component matches the stored value before the user touches it.
                        if (prop.Name == "DebugMemoryWarningsEnabled")
                        {
                            OnDebugMemoryToggle(settingsBoolView);
                        }
                    }
                    else if (prop.PropertyType == typeof(int))
                    {
                        var settingsChild = NGUITools.AddChild(UserSettingsTable.gameObject, settingsIntPrefab);
                        var settingsIntView = settingsChild.GetComponent<SettingsIntView>();
                        settingsIntView.Populate(prop.Name, AppSettings.Instance.Get<int>(prop.Name));
                        settingsIntView.SteppedSignal.AddListener(OnAppSettingsStepped);
                    }
                }

                // app config list settings
                foreach (var prop in AppSettings.Instance.All())
                {
                    if (prop.PropertyType == typeof(List<string>))
                    {
                        // List rows have no prefab. An empty child is created and a
                        // `SettingsListView` is added to it in code.
                        var settingsChild = NGUITools.AddChild(UserSettingsTable.gameObject);
                        var settingsListView = settingsChild.AddComponent<SettingsListView>();
                        settingsListView.Populate(prop.Name, AppSettings.Instance.Get<List<string>>(prop.Name));
                        settingsListView.ToggledListSignal.AddListener(OnAppSettingsListChange);
                    }
                    else if (prop.PropertyType == typeof(List<ServerConfig>))
                    {
                        var settingsChild = NGUITools.AddChild(UserSettingsTable.gameObject);
                        var settingsListView = settingsChild.AddComponent<SettingsListView>();
                        // Server configs are shown by `Name` only. The handler maps the chosen
                        // name back to the config object.
                        settingsListView.Populate(prop.Name, AppSettings.Instance.Get<List<ServerConfig>>(prop.Name).Select(x => x.Name).ToList());
                        settingsListView.ToggledListSignal.AddListener(OnAppSettingsServerConfigChange);
                    }
                }

                // battle debug flags
                foreach (BattleDebugFlag flag in Enum.GetValues(typeof(BattleDebugFlag)))
                {
                    var settingsChild = NGUITools.AddChild(UserSettingsTable.gameObject, settingsBoolPrefab);
                    var settingsBoolView = settingsChild.GetComponent<SettingsBoolView>();
                    settingsBoolView.Populate(flag.ToString(), BattleDebugSettings.Instance.Flags.Has(flag));
                    settingsBoolView.ToggledSignal.AddListener(OnBattleDebugFlagChange);
                }

                // Puts every descendant of the popup, inactive ones included, on the layer named
                // "Popup UI", which covers the rows just created.
                var layer = LayerMask.NameToLayer("Popup UI");
                foreach (Transform child in gameObject.GetComponentsInChildren<Transform>(true))
                {
                    child.gameObject.layer = layer;
                }

                UserSettingsTable.Reposition();
                SettingsScrollView.ResetPosition();
            }
            else
            {
                OnEnable();
            }
        }

        /// <summary>
        /// Adds one button row to the table with a label, a button key and the tap callback.
        /// </summary>
        private void AddButton(GameObject settingsButtonPrefab, string labelName, string buttonName, EventDelegate.Callback onTap)
        {
            var settingsChild = NGUITools.AddChild(UserSettingsTable.gameObject, settingsButtonPrefab);
            var settingsBoolView = settingsChild.GetComponent<SettingsButtonView>();
            settingsBoolView.Populate(labelName, buttonName, onTap);
        }

        /// <summary>
        /// Writes the toggle into `AppSettings` by key. For the memory-warning key, it also updates
        /// the shared warning component.
        /// </summary>
        private void OnAppSettingsChange(SettingsBoolView settingsBoolView)
        {
            AppSettings.Instance.Set(settingsBoolView.Key, settingsBoolView.Toggle.value);
            if (settingsBoolView.Key == "DebugMemoryWarningsEnabled")
            {
                OnDebugMemoryToggle(settingsBoolView);
            }
        }

        private void OnAppSettingsListChange(string key, List<string> list)
        {
            AppSettings.Instance.Set(key, list);
        }

        /// <summary>
        /// `list[0]` is the chosen server name. The matching config is moved to the front of the
        /// stored list, so [A, B, C] with "C" chosen becomes [C, A, B], and index 0 is then the
        /// active server.
        /// </summary>
        private void OnAppSettingsServerConfigChange(string key, List<string> list)
        {
            var original = AppSettings.Instance.Get<List<ServerConfig>>(key);
            var selected = original.FirstOrDefault(x => x.Name == list[0]);
            original.Remove(selected);
            original.Insert(0, selected);
            AppSettings.Instance.Set(key, original);
        }

        /// <summary>
        /// Stores the stepper's current integer under the row's key; like the other debug edits, it
        /// is flushed on close.
        /// </summary>
        private void OnAppSettingsStepped(SettingsIntView settingsIntView)
        {
            AppSettings.Instance.Set(settingsIntView.Key, settingsIntView.Stepper.Value);
        }

        private void OnBattleDebugFlagChange(SettingsBoolView settingsBoolView)
        {
            // The key was set from `flag.ToString()`, so `Enum.Parse` turns it back into the same
            // flag.
            var flag = (BattleDebugFlag) Enum.Parse(typeof (BattleDebugFlag), settingsBoolView.Key);
            if (settingsBoolView.Toggle.value)
            {
                // `Include` and `Remove` return a flag set that is assigned back; the property is
                // only changed through this assignment.
                BattleDebugSettings.Instance.Flags = BattleDebugSettings.Instance.Flags.Include(flag);
            }
            else
            {
                BattleDebugSettings.Instance.Flags = BattleDebugSettings.Instance.Flags.Remove(flag);
            }
        }

        /// <summary>
        /// Stores the value, then finds the `SharedComponents` object and adds a
        /// `DebugMemoryWarnings` component if it has none. The component's signal and enable flag
        /// are set only when the first context is a `SignalContext`. If the object is missing, only
        /// the setting is stored.
        /// </summary>
        private void OnDebugMemoryToggle(SettingsBoolView settingsBoolView)
        {
            AppSettings.Instance.Set(settingsBoolView.Key, settingsBoolView.Toggle.value);

            var sharedComponents = GameObject.Find("SharedComponents");
            if (sharedComponents != null)
            {
                var debugWarningsComponent = sharedComponents.GetComponent<DebugMemoryWarnings>();
                
                if (debugWarningsComponent == null)
                {
                    debugWarningsComponent = sharedComponents.AddComponent<DebugMemoryWarnings>();
                }

                var debugWarningsContext = Context.firstContext as SignalContext;
                if (debugWarningsContext != null)
                {
                    debugWarningsComponent.MemoryWarningSignal = debugWarningsContext.injectionBinder.GetInstance<MemoryWarningSignal>();
                    debugWarningsComponent.EnableWarnings = settingsBoolView.Toggle.value;
                }
            }
        }
    }
}
