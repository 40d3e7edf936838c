/*
 * Loads the static game database into StaticDataModel from one of three places: a cached copy on
 * disk, the copy bundled in streaming assets, or a fresh download. Execute retains the command,
 * shows the loader scene and clears the other scenes. With no metadata, or with downloads
 * disabled, it forces the bundled data. Otherwise it tries the disk cache, then the bundle, and
 * downloads only if both fail. A download is written to the temp cache and loaded, falling back to
 * forced bundled data. LoadData releases the command in its finally block, so the retained command
 * stays alive until some attempt reaches LoadData.
 */
using UnityEngine;
using System;
using System.IO;
using mastermind.hol.gamedata.util;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.core.net;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.bg;

namespace Assets.scripts.mastermind.hol.main.controller
{
	public class LoadDataCommand : strange.extensions.command.impl.Command
	{
		/// <summary>
		/// Passed to FindDataAtPath for both the bundled and the cached lookups.
		/// </summary>
		private const bool DeleteTempFiles = true;

		[Inject("RootSceneManager")]
		public ISceneManager RootSceneManager { get; set; }

		[Inject("ContentSceneManager")]
		public ISceneManager ContentSceneManager { get; set; }

		[Inject("WorldSceneManager")]
		public ISceneManager WorldSceneManager { get; set; }

		[Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
		public IStaticDataModel StaticDataModel { get; set; }
		
		[Inject] 
        public LoadingProgressSignal LoadingProgressSignal { get; set; }
		
		[Inject] 
        public LoadingProgressPercentSignal LoadingProgressPercentSignal { get; set; }

		[Inject]
		public IBgGradientManager BgGradientManager { get; set; }

		[Inject]
		public IRemoteDataModel RemoteDataModel { get; set; }

		public override void Execute()
		{
			// Retain keeps the command alive across the asynchronous download. The matching
			// Release is in LoadData.
			Retain();

            LoadingProgressSignal.Dispatch(LoadingSequence.DataDownloadStart);

			LoadingProgressSignal.Dispatch(LoadingSequence.DataPreActionStart);
            BgGradientManager.SetVisible(false);
            PopupManager.DismissAllPopups();
            RootSceneManager.LoadLevel("loader", null, null, true);
            ContentSceneManager.UnloadAllScenes(false);
            WorldSceneManager.UnloadAllScenes(false);

			if (RemoteDataModel.GameMetadata == null || AppSettings.Instance.Settings.DisableDataDownload)
			{
				if (AppSettings.Instance.Settings.DisableDataDownload)
				{
					Logger.Log("data download disabled, loading data from bundle");
				}
				else
				{
					Logger.Log("GameMetadata is null, loading data from bundle");
				}

				// With forceLoad true, the bundle is loaded under a "bundle-0-" version label
				// rather than the server's version.
				LoadEmbeddedData(true);
			}
			else
			{
				var dataLoaded = LoadDiskData();

                if (!dataLoaded)
                {
					// Without forceLoad, FindDataAtPath gets forceLoad false, and a bundle it
					// finds is labelled with the metadata's StaticSqliteVersion.
					dataLoaded = LoadEmbeddedData();
                }


				if (!dataLoaded)
                {
					// DataPreActionEnd is dispatched only on this download path. The disk and
					// bundle paths never send it.
					LoadingProgressSignal.Dispatch(LoadingSequence.DataPreActionEnd);

					ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Data download start");
					var serverRequest = UnityEngine.Object.FindObjectOfType<UnityServerRequest>();
					var url = StaticDataUtil.GetHolDbUrl(RemoteDataModel.GameMetadata);
					Logger.Log("downloading data from url: {0}", url);
					// The request reports progress through OnLoadDataProgress and its final result
					// through OnLoadDataComplete.
					serverRequest.StartRequest(url, OnLoadDataComplete, null, null, OnLoadDataProgress);
				}
			}
		}

		private void OnLoadDataProgress(float downloadProgress, float uploadProgress)
		{
			// Upload progress is ignored, and only the download fraction is forwarded.
			LoadingProgressPercentSignal.Dispatch(downloadProgress);
		}

		private void OnLoadDataComplete(bool success, Dictionary<string, string> responseHeaders, byte[] response)
		{
			var dataLoaded = false;
			// DataDownloadEnd is sent whether or not the request succeeded.
			LoadingProgressSignal.Dispatch(LoadingSequence.DataDownloadEnd);
			if (success)
			{
				ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Data download complete");
				string newTempFileName;
			    // The downloaded bytes go under Application.temporaryCachePath, the same cache
			    // root that LoadDiskData searches.
			    dataLoaded = StaticDataUtil.WriteDownloadedData(response, RemoteDataModel.GameMetadata, UnityEngine.Application.temporaryCachePath, out newTempFileName);
				if (dataLoaded)
				{
					LoadData(newTempFileName, RemoteDataModel.GameMetadata.StaticSqliteVersion);
				}
			}

			if (!dataLoaded)
			{
				Logger.Warn("latest data not loaded, loading bundled data");
				// A failed request or a failed write both end here, loading bundled data
				// regardless of its version.
				LoadEmbeddedData(true);
			}
		}

		/// <summary>
		/// Searches streaming assets for the bundled database and returns false when FindDataAtPath
		/// finds nothing, leaving the caller to try a download.
		/// </summary>
		private bool LoadEmbeddedData(bool forceLoad = false)
		{
			var dataDirPath = Path.Combine(UnityEngine.Application.streamingAssetsPath, "data");
			string dataVersion;
			var assetPath = StaticDataUtil.FindDataAtPath(dataDirPath, "holdatamodel.db", RemoteDataModel.GameMetadata, forceLoad, out dataVersion, DeleteTempFiles);
			if (assetPath != null)
			{
				if (forceLoad)
				{
					// The found version is appended to the label, so a found version "12" is
					// recorded as "bundle-0-12".
					LoadData(assetPath, "bundle-0-" + dataVersion);
				}
				else
				{
					LoadData(assetPath, RemoteDataModel.GameMetadata.StaticSqliteVersion);
				}

				return true;
			}

			return false;
		}

		private bool LoadDiskData()
		{
			var dataDirPath = Path.Combine(UnityEngine.Application.temporaryCachePath, "data");
			string dataVersion;
			// Unlike the bundle lookup, this passes the metadata's StaticSqliteVersion as the file
			// name to look for.
			var assetPath = StaticDataUtil.FindDataAtPath(dataDirPath, RemoteDataModel.GameMetadata.StaticSqliteVersion, RemoteDataModel.GameMetadata, false, out dataVersion, DeleteTempFiles);
			if (assetPath != null)
			{
				LoadData(assetPath, RemoteDataModel.GameMetadata.StaticSqliteVersion);
				return true;
			}

			return false;
		}		

		private void LoadData(string dbPath, string version)
		{
			try
			{
				ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Deserialize static data start");
				ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Deserialize static data start");

				// The third argument to LoadPath is the text of the "key" TextAsset resource.
				var sqliteStaticDataProvider = new HolSqliteDataProvider().LoadPath(dbPath, Resources.Load<TextAsset>("key").text, true);
				
				StaticDataModel.PopulateStaticDataProvider(sqliteStaticDataProvider, version);

				ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Deserialize static data complete");
				ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Deserialize static data complete");
                Logger.Log("data loaded with version: {0}", version);
			}
			catch (Exception e)
			{
				Logger.ErrorServer("something catastrophic happened when loading data: {0}", e);
				// Debug.Break pauses the editor. The exception is then rethrown so the caller
				// still sees the failure.
				Debug.Break();
				
				throw;
			}
			finally
			{
				// Runs on success and on failure, ending the command that Execute retained.
				Release();
			}

		}
	}
}
