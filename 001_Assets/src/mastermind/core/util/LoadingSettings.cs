using System.Collections.Generic;

namespace mastermind.core.util
{
	public class LoadingSetting
	{
		/// <summary>
		/// Seconds each loading step took last time, used to predict the loading bar.
		/// </summary>
		public Dictionary<LoadingSequence, double> LoadingTimes { get; set; }

		public LoadingSetting()
		{
			LoadingTimes = new Dictionary<LoadingSequence, double>();
		}
	}

	public class LoadingSettings : PersistentSettings<LoadingSetting>
	{
		private static LoadingSettings _instance;

		public static LoadingSettings Instance
		{
			get { return _instance ?? (_instance = new LoadingSettings()); }
		}

		public override string PersistentSettingsFilename()
		{
			return "loading_settings.json";
		}
	}
}
