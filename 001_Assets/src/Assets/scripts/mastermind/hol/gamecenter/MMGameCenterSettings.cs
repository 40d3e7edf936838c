/*
 * Gives PersistentSettings<MMGameCenterSetting> a fixed JSON file name, and shares one lazily
 * created object through Instance.
 */
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.gamecenter
{
	public class MMGameCenterSettings : PersistentSettings<MMGameCenterSetting>
	{
		private static MMGameCenterSettings _instance = null;

		public MMGameCenterSettings()
		{
		}

		public static MMGameCenterSettings Instance
		{
			get
			{
				return _instance ?? (_instance = new MMGameCenterSettings());
			}
		}

		public override string PersistentSettingsFilename()
		{
			return "gamecenter_settings.json";
		}
	}
}
