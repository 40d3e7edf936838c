using System;
using System.IO;
using UnityEngine;

namespace mastermind.core.util
{
	/// <summary>
	/// The id this installation presents to the server as its player account. It is made once
	/// and kept in a file under the persistent data path; Reset starts a new account on the next
	/// request.
	/// </summary>
	public static class MMDeviceIdentifier
	{
		private const string FileName = "device_identifier";

		private static string _deviceIdentifier;

		public static string DeviceIdentifier
		{
			get
			{
				if (string.IsNullOrEmpty(_deviceIdentifier))
				{
					string path = IdentifierPath();
					if (File.Exists(path))
					{
						_deviceIdentifier = File.ReadAllText(path).Trim();
					}

					if (string.IsNullOrEmpty(_deviceIdentifier))
					{
						_deviceIdentifier = Guid.NewGuid().ToString();
						Directory.CreateDirectory(Path.GetDirectoryName(path));
						File.WriteAllText(path, _deviceIdentifier);
					}
				}

				return _deviceIdentifier;
			}
		}

		/// <summary>
		/// Forgets the id; the next read makes a new one.
		/// </summary>
		public static void Reset()
		{
			string path = IdentifierPath();
			if (File.Exists(path))
			{
				File.Delete(path);
			}

			_deviceIdentifier = null;
		}

		private static string IdentifierPath()
		{
			return Path.Combine(Application.persistentDataPath, FileName);
		}
	}
}
