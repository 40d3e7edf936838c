using System;
using mastermind.hol.gamedata.models.common;
using UnityEngine;

namespace mastermind.hol.gamedata.models.net
{
	/// <summary>
	/// What the server says about the current release: the static data version, the asset
	/// version and the newest app version per platform ("and" for Android, "ios" for iOS). The
	/// Platform* members pick the values of the platform the game runs on.
	/// </summary>
	public class GameMetadata : RemoteModel
	{
		/// <summary>
		/// Version of the static data the server uses; "local" means "use whatever is bundled".
		/// </summary>
		public string StaticSqliteVersion { get; set; }

		/// <summary>
		/// Asset versions end with the manifest's MD5 after the last '-'.
		/// </summary>
		public string AndAssetsVersion { get; set; }
		public string IosAssetsVersion { get; set; }

		/// <summary>
		/// The lowest app version ("1.2.3") the server still accepts.
		/// </summary>
		public string AndBundleShortVersion { get; set; }
		public string IosBundleShortVersion { get; set; }

		/// <summary>
		/// An app version for which every in-app purchase is offered (for store review).
		/// </summary>
		public string EnableAllIapForBundleShortVersion { get; set; }

		public string PlatformAssetsVersion
		{
			get { return IsIos ? IosAssetsVersion : AndAssetsVersion; }
		}

		public string PlatformBundleShortVersion
		{
			get { return IsIos ? IosBundleShortVersion : AndBundleShortVersion; }
		}

		/// <summary>
		/// True when the running app is older than the version the server asks for, comparing
		/// the dotted numbers part by part ("1.10.0" is newer than "1.9.2"). Unknown versions on
		/// either side never count as out of date.
		/// </summary>
		public bool IsClientBundleShortVersionOutOfDate(string clientBundleShortVersion)
		{
			string required = PlatformBundleShortVersion;
			if (string.IsNullOrEmpty(required) || string.IsNullOrEmpty(clientBundleShortVersion))
			{
				return false;
			}

			string[] client = clientBundleShortVersion.Split('.');
			string[] server = required.Split('.');
			for (int i = 0; i < Math.Max(client.Length, server.Length); i++)
			{
				int clientPart = i < client.Length ? ParsePart(client[i]) : 0;
				int serverPart = i < server.Length ? ParsePart(server[i]) : 0;
				if (clientPart != serverPart)
				{
					return clientPart < serverPart;
				}
			}

			return false;
		}

		public override string ToString()
		{
			return string.Format("GameMetadata[sqlite: {0}, assets: {1}, bundle: {2}]", StaticSqliteVersion, PlatformAssetsVersion, PlatformBundleShortVersion);
		}

		private static bool IsIos
		{
			get { return Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		private static int ParsePart(string part)
		{
			int value;
			return int.TryParse(part, out value) ? value : 0;
		}
	}
}
