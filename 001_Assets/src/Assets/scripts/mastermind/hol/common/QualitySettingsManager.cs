/*
 * Exposes a shared, replaceable quality-settings manager that is created on first read and
 * defaults to the Android implementation.
 */
namespace Assets.scripts.mastermind.hol.common
{
    public class QualitySettingsManager
    {
        public QualitySettingsManager()
        {
        }

        private static IQualitySettingsManager _instance = null;
        public static IQualitySettingsManager Instance
        {
            get {
                // Assigning null through the setter makes the next read create a fresh Android
                // instance.
                if (_instance == null)
                {
                    _instance = new QualitySettingsManagerAndroid();
                }
                return _instance;
            }
            set { _instance = value; }
        }
    }
}
