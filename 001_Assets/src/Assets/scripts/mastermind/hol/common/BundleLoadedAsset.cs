/*
 * Loads the assets listed in a BundleRef from a gzipped tar asset bundle, sharing one load per
 * bundle path among every instance that asks for that path while a load is running. Load queues
 * the instance in _activeBundleLoads, and only the first instance queued for a path does the work.
 * It reuses _loadedAssetBundles when the MD5 matches, else tries the download folder, then
 * StreamingAssets, then the remote asset URL. LoadAssetBundle fetches and unzips the bytes,
 * LoadBundleBytes builds and caches the AssetBundle, and PopulateAssetLookups fills each queued
 * instance's lookups before the callbacks run. When loading fails, each queued callback receives
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.util;

using UnityEngine;

namespace Assets.scripts.mastermind.hol.common
{
	public class BundleLoadedAsset : LoadedAsset
	{
		/// <summary>
		/// Extra attempts allowed after a failed WWW request: with 3, a bundle gets at most four
		/// tries before callbacks receive null.
		/// </summary>
		private const int DOWNLOAD_RETRY_LIMIT = 3;

		/// <summary>
		/// Instances waiting on each bundle path. An entry exists only while a load for that path
		/// is in flight and is removed when callbacks are dispatched, which is how
		/// FlushBundleContentsCache tells busy bundles apart.
		/// </summary>
		private static Dictionary<string, List<BundleLoadedAsset>> _activeBundleLoads = new Dictionary<string, List<BundleLoadedAsset>>();
		/// <summary>
		/// Bundles already built or read, keyed by bundle path and stored with the MD5 they were
		/// loaded for, so later loads of the same path can skip disk and network.
		/// </summary>
		private static Dictionary<string, BundleContents> _loadedAssetBundles = new Dictionary<string, BundleContents>();

		/// <summary>
		/// Retries run as new coroutines on this same instance, so this count carries over between
		/// attempts.
		/// </summary>
		private int downloadRetryCount = 0;
		private Action<ILoadedAsset> _loadedAssetCallback;

		public BundleLoadedAsset( BundleRef src )
			: base( src )
		{
		}

		public override void Load( Action<ILoadedAsset> callback )
		{
			// Stored so that CallbackAllLoads, run on whichever instance drives the shared load,
			// can reach this instance's caller.
			_loadedAssetCallback = callback;

			if ( !_activeBundleLoads.ContainsKey( _src.BundlePath ) )
			{
				_activeBundleLoads[ _src.BundlePath ] = new List<BundleLoadedAsset>();
			}

			// A repeated Load on the same instance is not queued twice; it only replaces the
			// stored callback.
			if ( !_activeBundleLoads[ _src.BundlePath ].Contains( this ) )
			{
				_activeBundleLoads[ _src.BundlePath ].Add( this );
			}

			// Later instances only wait; the first instance's load calls them back through
			// CallbackAllLoads.
			if ( _activeBundleLoads[ _src.BundlePath ].Count > 1 )
			{
				return;
			}

			// Do we have the bundle file and it's md5?
			BundleContents contents = null;
			if ( _loadedAssetBundles.TryGetValue( _src.BundlePath, out contents ) )
			{
				// If yes, did we load this file with a md5 that matches the desired md5 of assets?
				if ( _src.Md5 == contents.MD5Hash || AssetLoader.SkipMd5 )
				{
					// Contents can hold the uncompressed bytes without a built bundle; in that
					// case the bundle is rebuilt from those bytes instead of being read again.
					if ( contents.AssetBundle != null )
					{
						// If we had that bundle loaded, use it.
						ThreadHelper.Instance.StartCoroutine( PopulateAssetLookups( contents.AssetBundle ) );
					}
					else
					{
						// If we had those bytes, just load the bundle from those bytes.
						ThreadHelper.Instance.StartCoroutine( LoadBundleBytes( contents.Bytes ) );
					}

					return;
				}
				else
				{
					// Otherwise, remove the file entirely and reload/redownload the bundle.
					contents.Dispose();
					// After the stale entry is dropped, control falls through to the disk and
					// network lookups below.
					_loadedAssetBundles.Remove( _src.BundlePath );
				}
			}

			// Do we have the file locally?
			string persistentPath = Path.GetFullPath( Path.Combine( AssetLoader.WWWBundlesPath, _src.BundlePath ) );
			// A file here is the compressed archive that LoadAssetBundle writes after a download,
			// so its hash is compared against the expected MD5.
			if ( File.Exists( persistentPath ) )
			{
				// But does it have the right md5?
				string currentMd5 = HashUtil.MD5File( persistentPath );
				if ( _src.Md5 == currentMd5 || AssetLoader.SkipMd5 )
				{
					// Then use it.
					persistentPath = string.Format( "file://{0}", persistentPath );
					// False for writeResult because these bytes already come from disk.
					ThreadHelper.Instance.StartCoroutine( LoadAssetBundle( persistentPath, false ) );
					return;
				}
			}

			// Used only when the download folder has no file or that file's hash differs.
			string streamingAssetsPath = Path.GetFullPath( Path.Combine( AssetLoader.StreamingAssetsBundlesPath, _src.BundlePath ) );
			if ( File.Exists( streamingAssetsPath ) )
			{
				// But does it have the right md5?
				string currentMd5 = HashUtil.MD5File( streamingAssetsPath );
				if ( _src.Md5 == currentMd5 || AssetLoader.SkipMd5 )
				{
					// Then use it.
					streamingAssetsPath = string.Format( "file://{0}", streamingAssetsPath );
					ThreadHelper.Instance.StartCoroutine( LoadAssetBundle( streamingAssetsPath, false ) );
					return;
				}
			}

			// Download it.
			string bundleUrl = new Uri(
								string.Format(
									"{0}/{1}/{2}/{3}",
									AppSettings.Instance.Settings.AssetUrl[ 0 ],
									AppSettings.Instance.Settings.ServerUrl[ 0 ].Group,
									RemoteDataModel.Instance.GameMetadata.PlatformAssetsVersion,
									_src.BundlePath
								)
							).AbsoluteUri;
			// The URL joins the first asset URL, the first server group, the platform assets
			// version and the bundle path; true makes the result be written to the download
			// folder.
			ThreadHelper.Instance.StartCoroutine( LoadAssetBundle( bundleUrl, true ) );
		}

		private IEnumerator LoadAssetBundle( string wwwPath, bool writeResult )
		{
			Stopwatch s = Stopwatch.StartNew();

			bool isHttpRequest = wwwPath.Contains( "http" );

			byte[] loadedBytes;
			if ( AssetLoader.UseAsync || isHttpRequest )
			{
				if ( isHttpRequest )
				{
					ProfilingUtil.Start( ProfilingMetric.AssetLoader, string.Format( "{0} - {1} - Start", _src.AssetKey, wwwPath ), _src.AssetKey );
				}
				WWW www = new WWW( wwwPath );

				while ( !www.isDone ) { yield return null; }

				if ( isHttpRequest )
				{
					ProfilingUtil.CompleteServer( ProfilingMetric.AssetLoader, string.Format( "{0} - {1} - Complete", _src.AssetKey, wwwPath ), _src.AssetKey );
				}
				if ( !string.IsNullOrEmpty( www.error ) )
				{
					if ( downloadRetryCount < DOWNLOAD_RETRY_LIMIT )
					{
						downloadRetryCount++;
						// This coroutine ends here and the new one takes over the rest of the
						// load.
						ThreadHelper.Instance.StartCoroutine( LoadAssetBundle( wwwPath, true ) );
					}
					else
					{
						Logger.Error( "Tried to download bundle at path: {0} failed with error: {1}", wwwPath, www.error );
						CallbackAllLoads();
					}
					yield break;
				}

				loadedBytes = www.bytes;
			}
			else
			{
				string syncPath = wwwPath.Replace( "file://", string.Empty );
				try
				{
					loadedBytes = File.ReadAllBytes( syncPath );
				}
				catch ( Exception e )
				{
					Logger.Error( "Tried to load bundle at path: {0} failed with error: {1}", syncPath, e );
					CallbackAllLoads();
					yield break;
				}
			}
			s.Stop();

			if ( loadedBytes == null )
			{
				Logger.Error( "Loaded bundle bytes was null for path: {0}", wwwPath );
				CallbackAllLoads();
				yield break;
			}

			s = Stopwatch.StartNew();
			string[] bundlePathSplit = _src.BundlePath.Split( '/' );
			// The archive entry has the same name as the last path segment without ".tar.gz"; for
			// example, "ui/icons.tar.gz" gives "icons".
			string contentsFilename = bundlePathSplit[ bundlePathSplit.Length - 1 ].Replace( ".tar.gz", string.Empty );
			byte[] uncompressedBytes = null;
			try
			{
				uncompressedBytes = Assets.Plugins.mastermind.core.util.ZipUtil.UnzipToBytes( loadedBytes, contentsFilename );
			}
			catch ( Exception e )
			{
				Logger.Error( "Error happened when uncompressing bytes: {0}, for path: {1}", e, wwwPath );
				CallbackAllLoads();
				yield break;
			}
			s.Stop();

			// This waits until the bundle is built and every queued callback has run, so the
			// download is saved to disk only after callers are served. It saves the compressed
			// bytes, the form that Load hashes.
			yield return ThreadHelper.Instance.StartCoroutine( LoadBundleBytes( uncompressedBytes ) );

			if ( writeResult )
			{
				string downloadedPath = Path.GetFullPath( Path.Combine( AssetLoader.WWWBundlesPath, _src.BundlePath ) );
				string downloadedDir = Path.GetDirectoryName( downloadedPath );
				if ( downloadedDir != null )
				{
					Directory.CreateDirectory( downloadedDir );
				}
				File.WriteAllBytes( downloadedPath, loadedBytes );
			}
		}

		/// <summary>
		/// Builds the bundle asynchronously only with a Pro license and UseAsync set; otherwise it
		/// builds it immediately in this frame.
		/// </summary>
		private IEnumerator LoadBundleBytes( byte[] bundleBytes )
		{
			AssetBundle bundle = null;
			Stopwatch s = Stopwatch.StartNew();
			if ( Application.HasProLicense() && AssetLoader.UseAsync )
			{
				AssetBundleCreateRequest request = AssetBundle.CreateFromMemory( bundleBytes );
				while ( !request.isDone ) { yield return null; }

				bundle = request.assetBundle;
			}
			else
			{
				bundle = AssetBundle.CreateFromMemoryImmediate( bundleBytes );
			}
			s.Stop();

			if ( bundle != null )
			{
				// When contents already exist for this path (the cached-bytes route in Load), only
				// the bundle is filled in, and the stored MD5 and bytes are kept.
				if ( !_loadedAssetBundles.ContainsKey( _src.BundlePath ) )
				{
					_loadedAssetBundles[ _src.BundlePath ] = new BundleContents
					{
						MD5Hash = _src.Md5,
						AssetBundle = bundle,
						Bytes = bundleBytes
					};
				}
				else
				{
					_loadedAssetBundles[ _src.BundlePath ].AssetBundle = bundle;
				}

				yield return ThreadHelper.Instance.StartCoroutine( PopulateAssetLookups( bundle ) );
			}
			else
			{
				Logger.Error( "Tried to load bundle from bytes for bundle: {0}", _src.BundlePath );
				CallbackAllLoads();
			}
		}

		/// <summary>
		/// With no list, this is the failure path: it takes every waiting instance for this path,
		/// clears the entry and passes null to each. With a list from PopulateAssetLookups, each
		/// instance receives itself. An exception from one callback is logged so the rest still
		/// run.
		/// </summary>
		private void CallbackAllLoads( List<BundleLoadedAsset> completedLoads = null )
		{
			if ( completedLoads == null )
			{
				// The list is copied before the entry is removed so the loop does not depend on
				// the dictionary.
				completedLoads = new List<BundleLoadedAsset>( _activeBundleLoads[ _src.BundlePath ] );
				_activeBundleLoads.Remove( _src.BundlePath );
				foreach ( BundleLoadedAsset loadedAsset in completedLoads )
				{
					try
					{
						loadedAsset._loadedAssetCallback( null );
					}
					catch ( Exception e )
					{
						Logger.Error( "BundleLoadedAsset failed to make a callback for null bundle: {0} {1}", _src.BundlePath, e );
					}
				}
			}
			else
			{
				foreach ( BundleLoadedAsset loadedAsset in completedLoads )
				{
					try
					{
						loadedAsset._loadedAssetCallback( loadedAsset );
					}
					catch ( Exception e )
					{
						Logger.Error( "BundleLoadedAsset failed to make a callback for loaded bundle: {0} {1}", _src.BundlePath, e );
					}
				}
			}
		}

		/// <summary>
		/// Takes a snapshot of the waiting instances and removes the entry before yielding, so a
		/// Load arriving during population starts its own load, which can use the cached bundle.
		/// bundleCache is shared across the snapshot, so an asset path and type pair loaded for one
		/// instance is reused for the others.
		/// </summary>
		private IEnumerator PopulateAssetLookups( AssetBundle bundle )
		{
			Dictionary<string, Dictionary<Type, object>> bundleCache = new Dictionary<string, Dictionary<Type, object>>();

			List<BundleLoadedAsset> loadedAssets = new List<BundleLoadedAsset>( _activeBundleLoads[ _src.BundlePath ] );
			_activeBundleLoads.Remove( _src.BundlePath );
			foreach ( BundleLoadedAsset loadedAsset in loadedAssets )
			{
				yield return ThreadHelper.Instance.StartCoroutine( loadedAsset.PopulateAssetLookup( bundle, bundleCache ) );
			}

			CallbackAllLoads( loadedAssets );
		}

		/// <summary>
		/// For each file in _src.Files, the asset comes from bundleCache or the bundle.
		/// _assetByType keeps only the first asset of each type and _assetByName only the first per
		/// path; for example, two textures are both found by name, but only the first is found by
		/// type.
		/// </summary>
		private IEnumerator PopulateAssetLookup( AssetBundle bundle, Dictionary<string, Dictionary<Type, object>> bundleCache )
		{
			if ( bundle == null )
			{
				Logger.Error( "BundleLoadedAsset.PopulateAssetLookup :: null reference AssetBundle for {0}", _src.AssetKey );
				yield break;
			}

			// Populate lookup table for all assets.
			foreach ( AssetRef asset in _src.Files )
			{
				Type assetType = AssetRef.EAssetTypeToTypeOf(asset.AssetType);

				object loaded = null;

				Stopwatch s = new Stopwatch();
				s.Start();

				// Cache hit: another instance in this batch already loaded this path as this type.
				if ( bundleCache.ContainsKey( asset.AssetPath ) && bundleCache[ asset.AssetPath ].ContainsKey( assetType ) )
				{
					loaded = bundleCache[ asset.AssetPath ][ assetType ];
				}
				else if ( Application.HasProLicense() && AssetLoader.UseAsync )
				{
					AssetBundleRequest request = bundle.LoadAsync( asset.AssetPath, assetType );
					while ( !request.isDone ) { yield return null; }

					loaded = request.asset;
				}
				else
				{
					loaded = bundle.Load( asset.AssetPath, assetType );
				}

				s.Stop();


				if ( loaded != null )
				{
					bool addedToLookup = false;
					if ( !_assetByType.ContainsKey( assetType ) )
					{
						_assetByType.Add( assetType, loaded );
						addedToLookup = true;
					}

					if ( !_assetByName.ContainsKey( asset.AssetPath ) )
					{
						_assetByName.Add( asset.AssetPath, loaded );
						addedToLookup = true;
					}

					// Cache it
					if ( !bundleCache.ContainsKey( asset.AssetPath ) )
					{
						bundleCache.Add( asset.AssetPath, new Dictionary<Type, object>() );
					}

					if ( !bundleCache[ asset.AssetPath ].ContainsKey( assetType ) )
					{
						bundleCache[ asset.AssetPath ].Add( assetType, loaded );
					}

					// Reached when both lookups already had entries for this type and this path.
					if ( !addedToLookup )
					{
						Logger.Error( "loaded asset of type: {0} with path: {1} was not added to any lookup", assetType, asset.AssetPath );
					}
				}
				else
				{
					Logger.Error( "PopulateAssetList failed to load asset of type {0} from bundle {1}", assetType, asset.AssetPath );
				}
			}

			yield return null; // Just to keep it a coroutine.
		}

		public static void FlushBundleContentsCache()
		{
			List<string> bundlesToRemove = new List<string>();

			//Scan through _loadedAssetBundles for bundles that are not actively being loaded and clean them up
			foreach ( KeyValuePair<string, BundleContents> pair in _loadedAssetBundles )
			{
				if ( !_activeBundleLoads.ContainsKey( pair.Key ) )
				{
					pair.Value.Dispose();
					bundlesToRemove.Add( pair.Key );
				}
			}

			// Keys are removed after the scan because changing a Dictionary while enumerating it
			// throws.
			for ( int i = 0; i < bundlesToRemove.Count; ++i )
			{
				_loadedAssetBundles.Remove( bundlesToRemove[ i ] );
			}
		}
	}
}
