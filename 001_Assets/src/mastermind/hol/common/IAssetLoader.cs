/*
 * Declares an asset loader: callback lookups of loaded assets by key, sprite-to-atlas mapping,
 * versioned JSON manifest ingestion, and a whitelisted bundle cache whose flushes can be scheduled
 * and observed.
 */
using mastermind.core.util;
using System;
using System.Collections.Generic;

namespace mastermind.hol.common
{
	public interface IAssetLoader
	{
		string AtlasForSprite(string sprite);
		bool AutoCacheManagementEnabled { get; set; }
		event EventHandler CacheFlushed;
		bool CanFlush { get; set; }
		void GetLoadedAssetByKey(string key, Action<ILoadedAsset, bool>callback);
		void GetLoadedAssetsByKeys(List<string>keys, Action<Dictionary<string, ILoadedAsset>, int>callback);
		void IngestManifest(string json, string version);
		WhitelistDictionary<string, ILoadedAsset>LoadedBundlesCache { get; }
		void ScheduleCacheFlush();
	}
}
