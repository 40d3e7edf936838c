/*
 * Loads assets listed in a JSON manifest, caches each loaded result, and meters requests through a
 * queue capped by MaxConcurrentLoadRequests. IngestManifest must run first: it fills the
 * key-to-bundle map and the sprite-to-atlas lookup that GetLoadedAssetByKey and AtlasForSprite
 * read. Each request is answered from the cache, or it is queued and loaded, and the in-flight
 * count decides whether a scheduled flush may run. A flush clears the loaded cache, unloads unused
 * Unity assets in a coroutine, forces garbage collection, reports profiling data and raises
 * CacheFlushed.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace mastermind.hol.common
{
	public class AssetLoader : IAssetLoader
	{
		public static bool SkipMd5 = false;
		public static bool UseAsync = true;

		static string _wwwBundlesPath;
		public static string WWWBundlesPath
		{
			get
			{
				if (string.IsNullOrEmpty(_wwwBundlesPath)) {
					_wwwBundlesPath = string.Format("{0}/bundles", Application.temporaryCachePath);
				}
				return _wwwBundlesPath;
			}
		}

		static string _resourceBundlesPath;
		public static string ResourceBundlesPath
		{
			get
			{
				if (string.IsNullOrEmpty(_resourceBundlesPath)) {
					_resourceBundlesPath = "bundles/";
				}
				return _resourceBundlesPath;
			}
		}

		static string _streamingAssetsBundlesPath;
		public static string StreamingAssetsBundlesPath
		{
			get
			{
				if (string.IsNullOrEmpty(_streamingAssetsBundlesPath)) {
					_streamingAssetsBundlesPath = Path.Combine(Application.streamingAssetsPath, "bundles/and");
					_streamingAssetsBundlesPath = Path.GetFullPath(_streamingAssetsBundlesPath);
				}
				return _streamingAssetsBundlesPath;
			}
		}

		private Dictionary<string, BundleRef> _bundles = new Dictionary<string, BundleRef>();

		private WhitelistDictionary<string, ILoadedAsset> _loadedBundlesCache = new WhitelistDictionary<string, ILoadedAsset>();
		public WhitelistDictionary<string, ILoadedAsset> LoadedBundlesCache { get { return _loadedBundlesCache; } private set { _loadedBundlesCache = value; } }

		//tracking bundle loading queue
		private Queue<AssetLoadRequest> _assetLoadRequestsQueue = new Queue<AssetLoadRequest>(); 
		private int _numAssetsLoading = 0;
		/// <summary>
		/// With auto cache management on, every set also sets CanFlush: true once the count is zero
		/// or below, false otherwise. That setter calls TryFlushCache at once, so finishing the
		/// last load can start a pending flush.
		/// </summary>
		private int NumAssetsLoading
		{
			get
			{
				return _numAssetsLoading;
			}
			set
			{
				_numAssetsLoading = value;

				if (_autoCacheManagementEnabled) {
					if (_numAssetsLoading <= 0) {
						CanFlush = true;
					}
					else {
						CanFlush = false;
					}
				}
			}
		}
		/// <summary>
		/// A request starts only while NumAssetsLoading is below this limit; any extra requests
		/// wait in the queue until a finishing load processes it again.
		/// </summary>
		public static int MaxConcurrentLoadRequests = 9999;

		private class AssetLoadRequest
		{
			public string Key;
			public Action<ILoadedAsset, bool> Callback;
			public AssetLoadRequest(string key, Action<ILoadedAsset, bool> callback)
			{
				Key = key;
				Callback = callback;
			}
		}

		private Dictionary<string, string> _atlasLookup;

		private static string _manifestVersion;
		public static string ManifestVersion { get { return _manifestVersion; } }
		public string AtlasForSprite(string sprite)
		{
			if (_atlasLookup != null && _atlasLookup.ContainsKey(sprite)) {
				return _atlasLookup[sprite];
			}
			else {
				return null;
			}
		}

		public AssetLoader()
		{
		}

		/// <summary>
		/// Replaces the bundle map and atlas lookup from the manifest JSON; the version is static,
		/// so every instance shares it. A repeated AssetKey makes Dictionary.Add throw, which
		/// leaves the map partly filled and keeps the old lookup and version.
		/// </summary>
		public void IngestManifest(string json, string version)
		{
			AssetManifest manifest = JsonConvert.DeserializeObject<AssetManifest>(json);

			_bundles.Clear();
			manifest.Bundles.ForEach(bundle => {
				_bundles.Add(bundle.AssetKey, bundle);
			});
			_atlasLookup = manifest.AtlasLookup;
			_manifestVersion = version;
		}

		/// <summary>
		/// Starts at most one queued request per call. The counter rises before the work so
		/// CanFlush stays false while it runs, and it falls after the callback. Callback exceptions
		/// are caught and logged, so a throwing callback cannot leave the count raised. Each
		/// completion calls back in to start the next queued request.
		/// </summary>
		private void ProcessAssetLoadRequestQueue()
		{
			if (_assetLoadRequestsQueue.Count > 0 && MaxConcurrentLoadRequests > NumAssetsLoading) {
				NumAssetsLoading++;
				AssetLoadRequest loadRequest = _assetLoadRequestsQueue.Dequeue();
				if (_loadedBundlesCache.ContainsKey(loadRequest.Key)) {
					try {
						loadRequest.Callback(_loadedBundlesCache[loadRequest.Key], true);
					}
					catch (Exception e) {
						mastermind.core.util.Logger.Error("AssetLoader.GetLoadedAssetByKey(cached): failed to make a callback for key, success: {0}, true {1}", loadRequest.Key, e);	
					}
					NumAssetsLoading--;
					if (_assetLoadRequestsQueue.Count > 0) {
						ProcessAssetLoadRequestQueue();
					}
				}
				else {
					ILoadedAsset loadedAssetBundle = null;
					if (!string.IsNullOrEmpty(_bundles[loadRequest.Key].BundlePath)) {
						loadedAssetBundle = new BundleLoadedAsset(_bundles[loadRequest.Key]);
					}
					else {
						loadedAssetBundle = new LoadedAsset(_bundles[loadRequest.Key]);
					}

					loadedAssetBundle.Load(delegate(ILoadedAsset loadedAsset) {
						if (loadedAsset != null) {
							if (!_loadedBundlesCache.ContainsKey(loadRequest.Key)) {
								_loadedBundlesCache.Add(loadRequest.Key, loadedAsset);
							}
							try {
								// The second argument is true whenever the load succeeded, not
								// only when it came from the cache; in this method false is passed
								// only for a null result.
								loadRequest.Callback(loadedAsset, true);
							}
							catch (Exception e) {
								mastermind.core.util.Logger.Error("AssetLoader.GetLoadedAssetByKey: failed to make a callback for key, success: {0}, true {1}", loadRequest.Key, e);
							}
						}
						else {
							mastermind.core.util.Logger.Error("AssetLoader.GetLoadedAssetByKey: Load returned null for {0}", loadRequest.Key);
							try {
								loadRequest.Callback(loadedAsset, false);
							}
							catch (Exception e) {
								mastermind.core.util.Logger.Error("AssetLoader.GetLoadedAssetByKey: failed to make a callback for key, success: {0}, false {1}", loadRequest.Key, e);
							}
						}
						NumAssetsLoading--;
						if (_assetLoadRequestsQueue.Count > 0) {
							ProcessAssetLoadRequestQueue();
						}
					});
				}
			}	
		}

		/// <summary>
		/// Answers synchronously, before returning, for an empty key, a cache hit or a key missing
		/// from the manifest. Only manifest keys that are not yet cached go through the queue, and
		/// their callback may arrive later.
		/// </summary>
		public void GetLoadedAssetByKey(string key, Action<ILoadedAsset, bool> callback)
		{
			if (string.IsNullOrEmpty(key)) {
				mastermind.core.util.Logger.Error("tried to load a null key");
				callback(null, false);
				return;
			}

			if (_loadedBundlesCache.ContainsKey(key)) {
				callback(_loadedBundlesCache[key], true);
				return;
			}

			if (_bundles.ContainsKey(key)) {
				_assetLoadRequestsQueue.Enqueue(new AssetLoadRequest(key, callback));
				ProcessAssetLoadRequestQueue();
			}
			else {
				mastermind.core.util.Logger.Error("No asset found in manifest for key: {0}", key);
				callback(null, false);
				return;
			}
		}

		/// <summary>
		/// Starts one GetLoadedAssetByKey per key and calls back once, after every key has
		/// answered, with the assets that loaded and the count of answers flagged true. Failed keys
		/// are logged and left out of the map. A repeated key still counts toward keys.Count but is
		/// added only once. An empty list answers at once with an empty map and zero.
		/// </summary>
		public void GetLoadedAssetsByKeys(List<string> keys, Action<Dictionary<string, ILoadedAsset>, int> callback)
		{
			var loadedMap = new Dictionary<string, ILoadedAsset>();

			if (keys.Count == 0) {
				callback(loadedMap, 0);
				return;
			}

			var cachedCount = 0;
			var loadedCount = 0;
			foreach (var key in keys) {
				var toBeCapturedKey = key;

				GetLoadedAssetByKey(key, delegate(ILoadedAsset loadedAsset, bool cached) {
					if (cached) {
						cachedCount++;
					}

					if (loadedAsset == null) {
						mastermind.core.util.Logger.Error("{0} failed to load `{1}`", this, toBeCapturedKey);
					}
					else {
						if (!loadedMap.ContainsKey(toBeCapturedKey)) {
							loadedMap.Add(toBeCapturedKey, loadedAsset);
						}
						else {
							mastermind.core.util.Logger.Error("{0} loaded map already contains a key with name: {1}", this, key);
						}
					}

					loadedCount++;
					if (loadedCount == keys.Count) {
						callback(loadedMap, cachedCount);
					}
				});
			}
		}

		/// <summary>
		/// Records two profiling values from the counts before and after the clear; with 10 entries
		/// before and 3 after, whitelisted is 10 - 3 = 7 and flushed is 10 - 7 = 3.
		/// </summary>
		private void FlushLoadedBundleCache()
		{
			var originalCount = _loadedBundlesCache.Count;
			if (_loadedBundlesCache.ClearHadWhitelist()) {
				var whitelisted = originalCount - _loadedBundlesCache.Count;
				var flushed = originalCount - whitelisted;

				ProfilingUtil.StoreData(ProfilingMetric.AssetCacheFlush, "assets_whitelisted", whitelisted.ToString());
				ProfilingUtil.StoreData(ProfilingMetric.AssetCacheFlush, "assets_flushed", flushed.ToString());
			}
			else {
				ProfilingUtil.StoreData(ProfilingMetric.AssetCacheFlush, "assets_whitelisted", "0");
				ProfilingUtil.StoreData(ProfilingMetric.AssetCacheFlush, "assets_flushed", originalCount.ToString());
			}
		}

		private void FlushBundleContentsCache()
		{
			BundleLoadedAsset.FlushBundleContentsCache();
		}

		private bool _canFlush = true;
		public bool CanFlush
		{
			get {
				return _canFlush;
			}
			set {
				_canFlush = value;
				TryFlushCache();
			}
		}

		/// <summary>
		/// When this is off, load counts no longer drive CanFlush, and TryFlushCache stops waiting
		/// for loads in flight.
		/// </summary>
		private bool _autoCacheManagementEnabled = true;
		public bool AutoCacheManagementEnabled
		{
			get {
				return _autoCacheManagementEnabled;
			}
			set {
				mastermind.core.util.Logger.Log("AssetLoader.AutoCacheManagementEnabled set to {0}", value);
				_autoCacheManagementEnabled = value;
			}
		}

		private bool _cacheFlushScheduled;
		private bool _cacheFlushRunning;

		public event EventHandler CacheFlushed;

		/// <summary>
		/// Only marks a flush as wanted; it runs now if allowed, or later when a CanFlush set,
		/// including one made by a finishing load, calls TryFlushCache.
		/// </summary>
		public void ScheduleCacheFlush()
		{
			_cacheFlushScheduled = true;

			TryFlushCache();
		}

		/// <summary>
		/// Runs only when flushing is allowed, a flush is scheduled and none is running; in auto
		/// mode it also waits for NumAssetsLoading to reach zero. The running flag is set first, so
		/// calls made during the coroutine do nothing.
		/// </summary>
		private void TryFlushCache()
		{
			if (CanFlush && _cacheFlushScheduled && !_cacheFlushRunning) {
				
				if (AutoCacheManagementEnabled && _numAssetsLoading > 0) {
					return;
				}

				_cacheFlushRunning = true;

				ProfilingUtil.StartStopwatch(ProfilingMetric.AssetCacheFlush, string.Empty);
				ProfilingUtil.StoreMemoryUsageData(ProfilingMetric.AssetCacheFlush, "mem_flush_start");
					
				FlushLoadedBundleCache();

				FlushBundleContentsCache();

				ThreadHelper.Instance.StartCoroutine(UnloadAndCollectUnusedAssets(() => {
					GC.Collect();

					ProfilingUtil.StoreMemoryUsageData(ProfilingMetric.AssetCacheFlush, "mem_flush_complete");
					ProfilingUtil.StoreMarkData(ProfilingMetric.AssetCacheFlush, "flush_time");

					if (AppSettings.Instance.Settings.DebugMemoryWarningsEnabled) {
						ProfilingUtil.LogDataToConsole(ProfilingMetric.AssetCacheFlush);
					}
					else {
						ProfilingUtil.SendDataToServer(ProfilingMetric.AssetCacheFlush);
					}
							
					// The flags clear only after unloading finishes, so a ScheduleCacheFlush made
					// during the run is absorbed by this run. CacheFlushed fires last, after that
					// reset.
					_cacheFlushScheduled = false;
					_cacheFlushRunning = false;

					if (CacheFlushed != null) {
						CacheFlushed(this, new EventArgs());
					}
				}));
			}
		}

		/// <summary>
		/// Polls Resources.UnloadUnusedAssets once per frame until it is done, then runs the
		/// callback from the coroutine.
		/// </summary>
		private IEnumerator UnloadAndCollectUnusedAssets(Action callback)
		{
			var async = Resources.UnloadUnusedAssets();

			while(!async.isDone)
			{
				yield return null;
			}

			callback();
		}


	}
}
