using mastermind.core.util;

namespace mastermind.hol.gamedata.models.localization
{
    /// <summary>
    /// The player's chosen language, kept on the device.
    /// </summary>
    public class LocalizationSettings : PersistentSettings<LocalizationSetting>
    {
        private static LocalizationSettings _instance;

        public LocalizationSettings()
        {
        }

        public static LocalizationSettings Instance
        {
            get { return _instance ?? (_instance = new LocalizationSettings()); }
        }

        public override string PersistentSettingsFilename()
        {
            return "localization.json";
        }
    }

    public class LocalizationSetting
    {
        /// <summary>
        /// Name of the chosen culture; the default language until the player picks another.
        /// </summary>
        public string CultureInfoName = LocalizationModel.DefaultLocale;
    }
}
