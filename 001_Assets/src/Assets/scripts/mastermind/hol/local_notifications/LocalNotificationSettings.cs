/*
 * Keeps one shared, lazily created set of local-notification settings and gives the
 * persistent-settings base class the JSON filename it asks for.
 */
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.local_notifications
{
    public class LocalNotificationSettings : PersistentSettings<LocalNotificationSetting>
    {
        private static LocalNotificationSettings _instance;

        public LocalNotificationSettings()
        {
        }

        public static LocalNotificationSettings Instance
        {
            // Created on first read and reused afterwards; the public constructor still allows
            // separate instances.
            get { return _instance ?? (_instance = new LocalNotificationSettings()); }
        }

        public override string PersistentSettingsFilename()
        {
            return "local_notifications.json";
        }
    }
}
