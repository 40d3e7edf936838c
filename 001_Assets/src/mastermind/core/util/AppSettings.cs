using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace mastermind.core.util
{
	/// <summary>
	/// What the client is pointed at and its developer switches. The bundled defaults are the text
	/// resource "settings"; outside production a saved copy may override them.
	/// </summary>
	public class AppSetting
	{
		/// <summary>
		/// The environment this build belongs to; "prod" marks production.
		/// </summary>
		public string Environment { get; set; }

		/// <summary>
		/// Servers in order of preference; requests go to the first.
		/// </summary>
		public List<ServerConfig> ServerUrl { get; set; }

		/// <summary>
		/// The host whose server-picker lists the servers offered outside production.
		/// </summary>
		public string ServerPickerUrl { get; set; }

		/// <summary>
		/// Bases for asset bundle and manifest downloads; the first is used.
		/// </summary>
		public List<string> AssetUrl { get; set; }

		public bool DisableDataDownload { get; set; }
		public bool DisableManifestDownload { get; set; }
		public bool DebugMemoryWarningsEnabled { get; set; }

		/// <summary>
		/// Battle simulation speed factor; values below 1 count as 1.
		/// </summary>
		public int SimTimeScale { get; set; }

		/// <summary>
		/// A quality level chosen for this device; empty means measure it.
		/// </summary>
		public string DeviceQualitySetting { get; set; }

		/// <summary>
		/// The host of the "/light" chat command's light service.
		/// </summary>
		public string LightUrl { get; set; }

		public AppSetting()
		{
			SimTimeScale = 1;
		}
	}

	public class AppSettings : PersistentSettings<AppSetting>
	{
		public const string ProdEnvironment = "prod";

		private static AppSettings _instance;
		private static bool? _isProdEnv;

		public static AppSettings Instance
		{
			get { return _instance ?? (_instance = new AppSettings()); }
		}

		/// <summary>
		/// Set while the application is paused in the background.
		/// </summary>
		public bool IsAppPaused { get; set; }

		public override string PersistentSettingsFilename()
		{
			return "settings.json";
		}

		/// <summary>
		/// Whether this build is production. It is read from the bundled defaults, not from the
		/// saved copy, so it holds before the settings are loaded and cannot be changed by them.
		/// </summary>
		public bool IsProdEnv()
		{
			if (!_isProdEnv.HasValue)
			{
				var defaults = Resources.Load<TextAsset>(PersistentSettingsFilename().Split('.')[0]);
				string environment = null;
				if (defaults != null)
				{
					var token = JObject.Parse(defaults.text)["Environment"];
					environment = token != null ? (string)token : null;
				}

				_isProdEnv = environment == ProdEnvironment;
			}

			return _isProdEnv.Value;
		}

		/// <summary>
		/// The settings' properties, for the debug settings screens.
		/// </summary>
		public List<PropertyInfo> All()
		{
			return typeof(AppSetting).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.CanRead && x.CanWrite).ToList();
		}

		public TValue Get<TValue>(string name)
		{
			return (TValue)typeof(AppSetting).GetProperty(name).GetValue(Settings, null);
		}

		public void Set<TValue>(string name, TValue value)
		{
			typeof(AppSetting).GetProperty(name).SetValue(Settings, value, null);
		}
	}
}
