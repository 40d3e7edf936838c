// Stand-in for the Unity engine (headless): Resources, TextAsset and AssetBundle. Assets are plain
// files: Resources.Load(p) looks in 001_Assets/Resources for p.* (names match ignoring case). A
// GameObject (or a component of one) is a prefab built from the listing p.json; a TextAsset holds the
// text and bytes of the file; a texture reads its size from the image; other asset kinds are blank
// objects of that kind when the file exists. An asset bundle is a zip archive of such files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset() : this(new byte[0], "") { }

		internal TextAsset(byte[] bytes, string name)
		{
			m_Bytes = bytes;
			this.name = name;
		}

		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	// Loads assets of a kind from named files (shared by Resources and AssetBundle).
	internal static class AssetFiles
	{
		static readonly string[] s_TextOrder = { ".txt", ".bytes", ".json", ".xml", ".csv", ".sql" };
		static readonly HashSet<string> s_Building = new HashSet<string>();

		// A blank asset of the kind (missing art), or null when the kind cannot be made.
		internal static Object Blank(Type type, string name)
		{
			Object asset = null;
			if (type == typeof(Material)) asset = new Material(Shader.Find(name));
			else if (type == typeof(Texture2D)) asset = new Texture2D(2, 2);
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)
				&& type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				asset = (Object)Activator.CreateInstance(type, true);
			if (asset != null) asset.name = name;
			return asset;
		}

		// files: extension (with dot, lower case) -> reader of the bytes.
		internal static Object Load(string path, Type type, Dictionary<string, Func<byte[]>> files, Dictionary<string, Object> cache)
		{
			type = type ?? typeof(Object);
			if (files.Count == 0) return null;
			string name = Path.GetFileName(path);
			Func<byte[]> read;
			bool wantsPrefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (!wantsPrefab && type == typeof(Object) && files.TryGetValue(".json", out read))
				wantsPrefab = Listings.IsListing(Encoding.UTF8.GetString(read()));
			if (wantsPrefab)
			{
				if (!files.TryGetValue(".json", out read)) return null;
				var prefabKey = path.ToLowerInvariant();
				if (!cache.TryGetValue(prefabKey, out var prefab) || prefab == null)
				{
					if (!s_Building.Add(prefabKey))
					{
						Debug.LogError("Prefab listing " + path + " refers to itself");
						return null;
					}
					try { cache[prefabKey] = prefab = Listings.BuildPrefab(Encoding.UTF8.GetString(read()), path); }
					finally { s_Building.Remove(prefabKey); }
				}
				var go = prefab as GameObject;
				return go == null || type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
			}
			var key = path.ToLowerInvariant() + "|" + type.FullName;
			if (cache.TryGetValue(key, out var cached) && cached != null) return cached;
			bool image = files.ContainsKey(".png") || files.ContainsKey(".jpg") || files.ContainsKey(".jpeg");
			Object asset = null;
			if (type == typeof(TextAsset) || (type == typeof(Object) && !image))
			{
				var ext = s_TextOrder.FirstOrDefault(files.ContainsKey) ?? files.Keys.First();
				asset = new TextAsset(files[ext](), name);
			}
			else if (type.IsAssignableFrom(typeof(Texture2D)))
			{
				if (!image) return null;
				var tex = new Texture2D(2, 2);
				tex.LoadImage(files.First(f => f.Key == ".png" || f.Key == ".jpg" || f.Key == ".jpeg").Value());
				asset = tex;
			}
			else asset = Blank(type, name);
			if (asset == null) return null;
			asset.name = name;
			return cache[key] = asset;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void Reset() { s_Cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			return AssetFiles.Load(path.Replace('\\', '/'), systemTypeInstance, FindFiles(path), s_Cache);
		}

		// The files Resources/<path>.* (directories and names matched ignoring case).
		static Dictionary<string, Func<byte[]>> FindFiles(string path)
		{
			var found = new Dictionary<string, Func<byte[]>>();
			var dir = Path.Combine(Engine.AssetsRoot ?? "", "Resources");
			var parts = path.Replace('\\', '/').Split('/');
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Directory.Exists(dir) ? Directory.EnumerateDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
			if (dir == null || !Directory.Exists(dir)) return found;
			foreach (var f in Directory.EnumerateFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
				if (string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase))
				{
					var ext = Path.GetExtension(f).ToLowerInvariant();
					if (ext != ".meta" && !found.ContainsKey(ext)) found[ext] = () => File.ReadAllBytes(f);
				}
			return found;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var key in s_Cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList())
				s_Cache.Remove(key);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true }; }
	}

	public sealed class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// A bundle of assets read from a zip archive of plain asset files.
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Dictionary<string, Func<byte[]>>> m_Files = new Dictionary<string, Dictionary<string, Func<byte[]>>>();
		readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();

		AssetBundle() { }

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			try
			{
				var bundle = new AssetBundle();
				using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
					foreach (var entry in zip.Entries.Where(e => e.Name.Length > 0))
					{
						var data = new MemoryStream();
						using (var s = entry.Open()) s.CopyTo(data);
						var bytes = data.ToArray();
						var full = entry.FullName.Replace('\\', '/');
						var ext = Path.GetExtension(full).ToLowerInvariant();
						var key = full.Substring(0, full.Length - ext.Length).ToLowerInvariant();
						if (!bundle.m_Files.TryGetValue(key, out var byExt)) bundle.m_Files[key] = byExt = new Dictionary<string, Func<byte[]>>();
						byExt[ext] = () => bytes;
					}
				return bundle;
			}
			catch (InvalidDataException e)
			{
				Debug.LogError("Asset bundle could not be read: " + e.Message);
				return null;
			}
		}

		// Done at once: the archive is read in memory.
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest { assetBundle = CreateFromMemoryImmediate(binary), m_Done = true };
		}

		// An asset by its path in the archive (without extension), or by its file name alone.
		public Object Load(string name, Type type)
		{
			var key = name.Replace('\\', '/').ToLowerInvariant();
			if (!m_Files.TryGetValue(key, out var files))
				files = m_Files.FirstOrDefault(p => p.Key.Substring(p.Key.LastIndexOf('/') + 1) == key).Value;
			return files == null ? null : AssetFiles.Load(name, type, files, m_Cache);
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest { asset = Load(name, type), m_Done = true };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (var o in m_Cache.Values) Object.Destroy(o);
			m_Cache.Clear();
			m_Files.Clear();
		}
	}
}
