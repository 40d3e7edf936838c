using System.Collections.Generic;
using mastermind.hol.gamedata.models.localization;
using Newtonsoft.Json;
using UnityEngine;

namespace mastermind.core.util
{
	/// <summary>
	/// The strings the game needs before static data is loaded (loading screen, error popups),
	/// shipped as JSON text resources: "strings/localization" holds [{"key": ..., "value": ...}]
	/// and "strings/translation" holds [{"key": ..., "locale": ..., "value": ...}].
	/// </summary>
	public static class EmbeddedStringsLoader
	{
		public const string LocalizationResource = "strings/localization";
		public const string TranslationResource = "strings/translation";

		public static List<StaticLocalization> LoadLocalizations()
		{
			return Load<StaticLocalization>(LocalizationResource);
		}

		public static List<StaticTranslation> LoadTranslations()
		{
			return Load<StaticTranslation>(TranslationResource);
		}

		/// <summary>
		/// A missing resource gives an empty list.
		/// </summary>
		private static List<T> Load<T>(string resource)
		{
			var asset = Resources.Load<TextAsset>(resource);
			if (asset == null || string.IsNullOrEmpty(asset.text))
			{
				Logger.Warn("EmbeddedStringsLoader: no embedded strings at {0}", resource);
				return new List<T>();
			}

			return JsonConvert.DeserializeObject<List<T>>(asset.text, new JsonSerializerSettings { ContractResolver = new HolContractResolver() }) ?? new List<T>();
		}
	}
}
