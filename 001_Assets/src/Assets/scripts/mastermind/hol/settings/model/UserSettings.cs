/*
 * Keeps user settings in a lazily created shared instance whose storage, through the
 * PersistentSettings base, is named "user_settings.json", and lets callers read or change single
 * UserSetting properties chosen by name at run time.
 */
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.settings.model {
    public class UserSettings : PersistentSettings<UserSetting> {

        private static UserSettings _instance;

        public UserSettings() {
        }

        public static UserSettings Instance {
            get { return _instance ?? (_instance = new UserSettings()); }
        }

        public override string PersistentSettingsFilename() {
            return "user_settings.json";
        }

        // Read and written by property name, as AppSettings does, for the settings screen rows.
        public TValue Get<TValue>(string name) {
            // An unknown name gives a null PropertyInfo, so the call throws, and TValue must match
            // the property's type or the cast fails.
            return (TValue)typeof(UserSetting).GetProperty(name).GetValue(Settings, null);
        }

        public void Set<TValue>(string name, TValue value) {
            typeof(UserSetting).GetProperty(name).SetValue(Settings, value, null);
        }
    }
}
