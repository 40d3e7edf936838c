/*
 * Picks and loads the asset bundle manifest for the AssetLoader by trying sources in a fixed
 * order: a manifest shipped in Resources, then the streaming-assets archive, then a previously
 * downloaded archive, and finally a fresh download. Each candidate archive is checked by MD5
 * against the hash that ends the remote platform assets version string. The first archive that
 * matches is extracted into the temporary cache, and its text is passed to IngestManifest with a
 * version label. The command is retained so it outlives Execute while the download coroutine runs,
 * and each early return and each end of that coroutine calls Release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq; // used for Linq expressions
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using UnityEngine;
using Logger = mastermind.core.util.Logger;

namespace Assets.scripts.mastermind.hol.main.controller
{
    using Plugins.mastermind.core.util;

    public class UpdateAssetManifestCommand : Command
    {
        [Inject]
        public IAssetLoader AssetLoader { get; set; }

        private const string ManifestFilename = "manifest.tar.gz";
        private const bool SkipMd5 = false;

        public override void Execute()
        {
            // Keeps Strange from releasing the command when Execute returns; the download path
            // only finishes later inside the coroutine.
            Retain();

            // Resources.Load takes paths without extensions, so ".tar.gz" is stripped and the path
            // ends in "manifest".
            string resourceAssetManifestPath = string.Format("{0}{1}", global::mastermind.hol.common.AssetLoader.ResourceBundlesPath, ManifestFilename.Replace(".tar.gz", string.Empty));
            TextAsset persistedManifest = Resources.Load<TextAsset>(resourceAssetManifestPath);

            if (persistedManifest != null)
            {
                Logger.Log("Reading asset manifest data from resource path: {0}", resourceAssetManifestPath);
                // A manifest found in Resources wins outright, with no hash check, and is labeled
                // "bundle" instead of the remote version.
                AssetLoader.IngestManifest(persistedManifest.text, "bundle");
                Release();
                return;
            }

            // get latest version and md5 from remote data
            string latestVersionWithMd5 = RemoteDataModel.Instance.GameMetadata.PlatformAssetsVersion;

            // The expected hash is whatever follows the last hyphen, so "a-b-c1f3" gives "c1f3"; a
            // version with no hyphen yields the whole string.
            string latestMd5 = latestVersionWithMd5.Split('-').Last();

            // assume embedded
            string embeddedAssetManifestPath = Path.Combine(global::mastermind.hol.common.AssetLoader.StreamingAssetsBundlesPath, ManifestFilename);

            if (latestMd5 == null)
            {
                // no way to validate fall back to embedded
                if (File.Exists(embeddedAssetManifestPath))
                {
                    Logger.Log("Reading asset manifest data from embed path: {0}", embeddedAssetManifestPath);
                    string embeddedManifest = GetAssetManifestText(embeddedAssetManifestPath);
                    // Here the embedded manifest is labeled "bundle-0" rather than the remote
                    // version.
                    AssetLoader.IngestManifest(embeddedManifest, "bundle-0");
                }
                else
                {
                    Logger.Error("Embedded asset manifest data not found in path: {0}", embeddedAssetManifestPath);
                }

                Release();
                return;
            }

            // check if embedded is valid
            if (File.Exists(embeddedAssetManifestPath))
            {
                string embdeddedMd5 = HashUtil.MD5File(embeddedAssetManifestPath);

                // When DisableManifestDownload is set, the embedded archive is used even if its
                // hash differs from the remote one.
                if (latestMd5 == embdeddedMd5 || AppSettings.Instance.Settings.DisableManifestDownload)
                {
                    Logger.Log("Reading asset manifest data from embed path: {0}", embeddedAssetManifestPath);
                    string embeddedManifest = GetAssetManifestText(embeddedAssetManifestPath);
                    AssetLoader.IngestManifest(embeddedManifest, RemoteDataModel.Instance.GameMetadata.PlatformAssetsVersion);
                    Release();
                    return;
                }
            }

            // assume downloaded
            string downloadedAssetManifestPath = Path.GetFullPath(Path.Combine(global::mastermind.hol.common.AssetLoader.WWWBundlesPath, ManifestFilename));

            // This is the same path the download coroutine writes to, so an earlier successful
            // download is reused without fetching again.
            if (File.Exists(downloadedAssetManifestPath))
            {
                string localDownloadedMd5 = HashUtil.MD5File(downloadedAssetManifestPath);

                if (latestMd5 == localDownloadedMd5)
                {
                    Logger.Log("Reading asset manifest data from download path: {0}", downloadedAssetManifestPath);
                    string downloadedManifest = GetAssetManifestText(downloadedAssetManifestPath);
                    AssetLoader.IngestManifest(downloadedManifest, RemoteDataModel.Instance.GameMetadata.PlatformAssetsVersion);
                    Release();
                    return;
                }
            }

            // below case assume downloaded isn't available so we download.
            string assetManifestWwwPath = new Uri(string.Format("{0}/{1}/{2}/{3}",
                                                                 AppSettings.Instance.Settings.AssetUrl[0],
                                                                 AppSettings.Instance.Settings.ServerUrl[0].Group,
                                                                 RemoteDataModel.Instance.GameMetadata.PlatformAssetsVersion,
                                                                 ManifestFilename)).AbsoluteUri;
            // The URL is built from the first asset URL, the first server's group, the full
            // version string and the archive name.
            Logger.Log("downloading manifest from www path: {0}", assetManifestWwwPath);

            // Release is deferred to the coroutine, which runs to its first yield here and then
            // continues on later frames.
            ThreadHelper.Instance.StartCoroutine(DownloadAssetManifest(assetManifestWwwPath));
            // Runs before the download has finished, because the coroutine yields until the
            // request is done.
            AssetLoader.LoadedBundlesCache.ClearAll();
        }

        /// <summary>
        /// Extracts the archive into temporaryCachePath under a folder named after the file without
        /// ".tar.gz" (".../manifest.tar.gz" becomes ".../manifest"), then reads the first file
        /// listed there; returns an empty string if extraction or reading throws or the folder is
        /// empty.
        /// </summary>
        private string GetAssetManifestText(string filePath)
        {
            string result = string.Empty;

            try
            {
                string[] args = filePath.Split(new char[] { Path.DirectorySeparatorChar });
                string archiveName = args[args.Length - 1];
                string extractFolderName = archiveName.Replace(".tar.gz", string.Empty);
                string reFilePath = Path.GetFullPath(Application.temporaryCachePath);
                reFilePath = Path.GetFullPath(Path.Combine(reFilePath, extractFolderName));
                ZipUtil.ExtractTarGz(filePath, reFilePath);

                // Only the first file is read, so the archive is expected to hold a single
                // top-level file.
                string[] amfiles = Directory.GetFiles(reFilePath);
                if (amfiles.Length > 0)
                {
                    result = File.ReadAllText(amfiles[0]);
                }
            }
            catch (Exception ex)
            {
                result = string.Empty;
                Logger.Error("Tried to load asset manifest at path: {0} failed with error: {1}", filePath, ex);
            }

            return result;
        }

        private IEnumerator DownloadAssetManifest(string wwwPath)
        {
            WWW www = new WWW(wwwPath);

            // Polls once per frame until the request completes, successfully or not.
            while (!www.isDone)
            {
                yield return null;
            }

            // An empty error string means the request succeeded.
            if (string.IsNullOrEmpty(www.error))
            {
                // cache the manifest
                string downloadedPath = Path.GetFullPath(Path.Combine(global::mastermind.hol.common.AssetLoader.WWWBundlesPath, ManifestFilename));
                Directory.CreateDirectory(global::mastermind.hol.common.AssetLoader.WWWBundlesPath);
                // The bytes are written before they are verified, so that MD5File can hash them; a
                // mismatching file is deleted below.
                File.WriteAllBytes(downloadedPath, www.bytes);

                string expectedMd5 = RemoteDataModel.Instance.GameMetadata.PlatformAssetsVersion.Split('-').Last();
                string downloadedMd5 = HashUtil.MD5File(downloadedPath);

                if (expectedMd5 == downloadedMd5)
                {
                    string manifest = GetAssetManifestText(downloadedPath);

                    Logger.Log("Reading asset manifest data from downloaded path: {0}", downloadedPath);
                    AssetLoader.IngestManifest(manifest, RemoteDataModel.Instance.GameMetadata.PlatformAssetsVersion);

                    // yield break after Release stops the embedded fallback below from also
                    // running and releasing a second time.
                    Release();

                    yield break;
                }

                Logger.Error("downloaded asset manifest from path: {0} does not match the expected checksum {1}, got {2}", wwwPath, expectedMd5, downloadedMd5);

                try
                {
                    File.Delete(downloadedPath);
                }
                catch (Exception ex)
                {
                    Logger.Error("Tried to delete asset manifest at path: {0} failed with error: {1}", downloadedPath, ex);
                }
            }
            else
            {
                Logger.Error("an error happened when downloading the asset at path: {0}, {1}", wwwPath, www.error);
            }

            // Set on both failure paths, a network error or a hash mismatch, before falling back
            // to the embedded archive.
            global::mastermind.hol.common.AssetLoader.SkipMd5 = true;

            // on an error from server load embedded version
            string embeddedPath = Path.Combine(global::mastermind.hol.common.AssetLoader.StreamingAssetsBundlesPath, ManifestFilename);

            // If no embedded archive exists, nothing is ingested, but the command is still
            // released.
            if (File.Exists(embeddedPath))
            {
                Logger.Log("Reading asset manifest data from embed path: {0}", embeddedPath);
                string manifest = GetAssetManifestText(embeddedPath);
                AssetLoader.IngestManifest(manifest, RemoteDataModel.Instance.GameMetadata.PlatformAssetsVersion);
            }

            Release();
        }
    }
}
