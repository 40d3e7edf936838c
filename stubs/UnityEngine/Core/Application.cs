// Stand-in for the Unity engine (headless): Application. Scenes load from listings at the end of the
// frame; the data paths live under the data folder the player chose; the platform is a desktop player;
// OpenURL records the address; Quit ends the run.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static readonly List<string> OpenedUrls = new List<string>();

		internal static void Reset() { OpenedUrls.Clear(); targetFrameRate = -1; }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		public static string dataPath { get { return Engine.AssetsRoot; } }
		public static string streamingAssetsPath { get { return Path.Combine(Engine.AssetsRoot ?? "", "StreamingAssets"); } }
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }

		static string Folder(string name)
		{
			var path = Path.Combine(Engine.DataFolder ?? Path.GetTempPath(), name);
			Directory.CreateDirectory(path);
			return path;
		}

		// The engine's licence kind; this player is not a Pro build.
		public static bool HasProLicense() { return false; }

		public static void LoadLevelAdditive(string name) { Engine.QueueScene(name); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueScene(name); }
		public static bool isLoadingLevel { get { return Engine.LoadingLevel; } }

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}

		public static void Quit() { Engine.Quit(); }
	}
}
