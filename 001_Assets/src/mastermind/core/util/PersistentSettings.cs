using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace mastermind.core.util
{
	/// <summary>
	/// Settings of type T kept as JSON in a file of their own under the persistent data path. Each
	/// subclass names its file and offers its own shared Instance. Settings always holds a value:
	/// a fresh T until something is loaded.
	/// </summary>
	public abstract class PersistentSettings<T> where T : new()
	{
		private T _settings = new T();

		public T Settings
		{
			get { return _settings; }
			set { _settings = value; }
		}

		/// <summary>
		/// The file name under the persistent data path, e.g. "user_settings.json".
		/// </summary>
		public abstract string PersistentSettingsFilename();

		public string PersistentSettingsPath()
		{
			return Path.Combine(Application.persistentDataPath, PersistentSettingsFilename());
		}

		/// <summary>
		/// Loads the saved file; without one (or with forceDefault) the given default JSON is used
		/// instead. Returns false, leaving a fresh T, when neither gives settings; a file that does
		/// not parse counts as missing.
		/// </summary>
		public bool LoadPersistentSettingsJson(string defaultJson = null, bool forceDefault = false)
		{
			string path = PersistentSettingsPath();
			if (!forceDefault && File.Exists(path))
			{
				try
				{
					T saved = JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
					if (saved != null)
					{
						_settings = saved;
						return true;
					}
				}
				catch (Exception e)
				{
					Logger.Error("PersistentSettings: could not read {0}: {1}", path, e.Message);
				}
			}

			if (!string.IsNullOrEmpty(defaultJson))
			{
				T defaults = JsonConvert.DeserializeObject<T>(defaultJson);
				if (defaults != null)
				{
					_settings = defaults;
					return true;
				}
			}

			_settings = new T();
			return false;
		}

		/// <summary>
		/// Writes the current settings to the file.
		/// </summary>
		public void Flush()
		{
			string path = PersistentSettingsPath();
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, JsonConvert.SerializeObject(_settings, Formatting.Indented));
			}
			catch (Exception e)
			{
				Logger.Error("PersistentSettings: could not write {0}: {1}", path, e.Message);
			}
		}

		/// <summary>
		/// Deletes the saved file and goes back to a fresh T.
		/// </summary>
		public void Clear()
		{
			string path = PersistentSettingsPath();
			if (File.Exists(path))
			{
				File.Delete(path);
			}

			_settings = new T();
		}
	}
}
