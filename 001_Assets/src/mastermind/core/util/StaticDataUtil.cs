using System;
using System.IO;
using mastermind.hol.gamedata.models.net;

namespace mastermind.core.util
{
	/// <summary>
	/// Where the static data (the SQLite file) is found, downloaded from and cached. A cached
	/// download is named after its version; the bundled file carries its version in a
	/// "&lt;file&gt;.version" text file beside it.
	/// </summary>
	public static class StaticDataUtil
	{
		private const string DataDirectory = "data";
		private const string TempExtension = ".tmp";
		private const string VersionExtension = ".version";

		/// <summary>
		/// The download address of the static data version the server names:
		/// &lt;first server url&gt;/static-data/&lt;version&gt;.
		/// </summary>
		public static string GetHolDbUrl(GameMetadata gameMetadata)
		{
			return string.Format("{0}/static-data/{1}", AppSettings.Instance.Settings.ServerUrl[0].Url.TrimEnd('/'), Uri.EscapeDataString(gameMetadata.StaticSqliteVersion));
		}

		/// <summary>
		/// Stores a downloaded file as &lt;cacheDir&gt;/data/&lt;version&gt;, written to a temporary
		/// file first so a failed write never leaves a file that looks complete. Returns whether it
		/// was stored; newFileName is its path.
		/// </summary>
		public static bool WriteDownloadedData(byte[] data, GameMetadata gameMetadata, string cacheDirectory, out string newFileName)
		{
			newFileName = null;
			if (data == null || data.Length == 0 || gameMetadata == null || string.IsNullOrEmpty(gameMetadata.StaticSqliteVersion))
			{
				return false;
			}

			string directory = Path.Combine(cacheDirectory, DataDirectory);
			string path = Path.Combine(directory, gameMetadata.StaticSqliteVersion);
			string tempPath = path + TempExtension;
			try
			{
				Directory.CreateDirectory(directory);
				File.WriteAllBytes(tempPath, data);
				if (File.Exists(path))
				{
					File.Delete(path);
				}

				File.Move(tempPath, path);
				newFileName = path;
				return true;
			}
			catch (Exception e)
			{
				Logger.Error("StaticDataUtil: could not write downloaded data to {0}: {1}", path, e.Message);
				return false;
			}
		}

		/// <summary>
		/// The path of directory/fileName when it exists and is the version the metadata asks for
		/// (any version when forceLoad is set or there is no metadata); otherwise null. The file's
		/// version is its ".version" companion's text, or else its name. deleteTempFiles removes
		/// unfinished downloads left in the directory.
		/// </summary>
		public static string FindDataAtPath(string directory, string fileName, GameMetadata gameMetadata, bool forceLoad, out string dataVersion, bool deleteTempFiles)
		{
			dataVersion = null;
			if (string.IsNullOrEmpty(fileName) || !Directory.Exists(directory))
			{
				return null;
			}

			if (deleteTempFiles)
			{
				foreach (string temp in Directory.GetFiles(directory, "*" + TempExtension))
				{
					try
					{
						File.Delete(temp);
					}
					catch (IOException e)
					{
						Logger.Warn("StaticDataUtil: could not delete {0}: {1}", temp, e.Message);
					}
				}
			}

			string path = Path.Combine(directory, fileName);
			if (!File.Exists(path))
			{
				return null;
			}

			string versionPath = path + VersionExtension;
			dataVersion = File.Exists(versionPath) ? File.ReadAllText(versionPath).Trim() : fileName;

			if (forceLoad || gameMetadata == null || dataVersion == gameMetadata.StaticSqliteVersion)
			{
				return path;
			}

			return null;
		}
	}
}
