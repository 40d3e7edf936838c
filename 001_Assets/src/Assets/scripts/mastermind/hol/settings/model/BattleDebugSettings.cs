/*
 * Keeps battle debug flags in a lazily created shared instance whose storage, through the
 * PersistentSettings base, is named "battle_debug.json", and reports no flags at all whenever
 * AppSettings says the app is running in production.
 */
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.settings.model {
    public class BattleDebugSettings : PersistentSettings<BattleDebugFlag> {

        private static BattleDebugSettings _instance;
        
        public BattleDebugSettings() {
        }
        
        public BattleDebugFlag Flags {
            get {
                // In production the getter hides whatever is stored, but the setter below still
                // writes through to Settings.
                if (AppSettings.Instance.IsProdEnv()) {
                    return BattleDebugFlag.None;
                }
                return Settings;
            }
            set { Settings = value; } 
        }
        
        public static BattleDebugSettings Instance {
            get { return _instance ?? (_instance = new BattleDebugSettings()); }
        }

        public override string PersistentSettingsFilename() {
            return "battle_debug.json";
        }
    }
}
