using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models;
using UnityEngine;

namespace mastermind.core.util
{
	/// <summary>
	/// Who is asking: sent as headers with every server request and attached to analytics
	/// events. Each value is read when it is needed; a null value is left out.
	/// </summary>
	public static class UserMetadata
	{
		public const string DeviceIdKey = "HoL-Device-Id";
		public const string PlayerIdKey = "HoL-Player-Id";
		public const string PlatformKey = "HoL-Platform";

		public static Dictionary<string, Func<string>> UserInfo()
		{
			return new Dictionary<string, Func<string>>
			{
				{ DeviceIdKey, () => MMDeviceIdentifier.DeviceIdentifier },
				{ PlayerIdKey, PlayerId },
				{ PlatformKey, () => Application.platform.ToString() },
			};
		}

		/// <summary>
		/// The signed-in player's id, or null before login.
		/// </summary>
		private static string PlayerId()
		{
			var remoteDataModel = RemoteDataModel.Instance;
			if (remoteDataModel == null || remoteDataModel.Player == null)
			{
				return null;
			}

			return remoteDataModel.Player.Id;
		}
	}
}
