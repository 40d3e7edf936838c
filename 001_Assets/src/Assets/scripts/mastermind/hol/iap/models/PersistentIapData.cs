/*
 * IapData holds the last purchased IAP id and product. PersistentIapData keeps it through the
 * PersistentSettings base, under the file name returned below.
 */
using System;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.iap.models
{
	public class IapData
	{
		public IapData()
		{
		}

		public int LastIapId { get; set; }
		public IapProduct LastIapProduct { get; set; }
	}

	public class PersistentIapData : PersistentSettings<IapData>
	{
		public PersistentIapData() : base()
		{
		}

		/// <summary>
		/// Shared instance, created when the class is first used.
		/// </summary>
		public static PersistentIapData Instance = new PersistentIapData();

		public override String PersistentSettingsFilename()
		{
			return "iap_data.json";
		}
	}
}
