/*
 * Turns a sprite name into the UIAtlas component that contains it and always answers through a
 * callback, passing null on any failure. The injected asset loader maps the sprite to an atlas
 * name. The atlas name plus a quality-dependent path suffix forms the asset key, and the loaded
 * asset's GameObject supplies the UIAtlas. A second entry point keeps results per sprite name, and
 * that memo is emptied whenever the asset loader raises CacheFlushed.
 */
using mastermind.core.util;
using mastermind.hol.common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.common
{
	public class AtlasLoader : IAtlasLoader
	{

		private IAssetLoader _assetLoader;
		public AtlasLoader(IAssetLoader assetLoader)
		{
			_assetLoader = assetLoader;
			// Subscribing here ties the memo to the asset loader's cache, so no atlas stays in the
			// memo after a flush.
			_assetLoader.CacheFlushed += OnAssetLoaderCacheFlushed;
		}

		public static IAtlasLoader Instance { get; set;}

		public void LoadAtlasForSprite(string spriteName, Action<UIAtlas> callback)
		{
			if (string.IsNullOrEmpty(spriteName)) {
				Logger.Warn("AtlasLoader::LoadAtlasForSprite - cannot load, sprite name is null");
				callback(null);
				return;
			}

			var atlasName = _assetLoader.AtlasForSprite(spriteName);
			if (atlasName == null) {
				Logger.Warn("no atlas found for sprite named: {0}", spriteName);
				callback(null);
				return;
			}

			var resourceReferences = QualitySettingsManager.Instance.ResourceReferences();
			// The key is the atlas name followed directly by the path of the reference chosen for
			// the current resource references, with no separator.
			var key = string.Format("{0}{1}", atlasName, ResourceReference.ResourceReferenceForScale(resourceReferences).path);
			_assetLoader.GetLoadedAssetByKey(key, delegate(ILoadedAsset loadedAsset, bool cached) {
				if (loadedAsset == null) {
					callback(null);
					return;
				}

				var gameObject = (GameObject)loadedAsset.AssetByType(typeof(GameObject));
				if (gameObject == null) {
					callback(null);
					return;
				}

				callback(gameObject.GetComponent<UIAtlas>());
			});
		}

		private Dictionary<string, UIAtlas> _cachedAtlases = new Dictionary<string, UIAtlas>();
		public void LoadCachedAtlasForSprite(string spriteName, Action<UIAtlas, bool> callback)
		{
			if (_cachedAtlases.ContainsKey(spriteName)) {
				callback(_cachedAtlases[spriteName], true);
			}
			else {
				LoadAtlasForSprite(spriteName, delegate(UIAtlas atlas) {
					// A null atlas is stored too, so a failed lookup keeps answering null from the
					// memo until the next flush.
					_cachedAtlases[spriteName] = atlas;
					callback(atlas, false);
				});
			}
		}

		private void OnAssetLoaderCacheFlushed(object sender, EventArgs eventArgs)
		{
			_cachedAtlases.Clear();
		}
	}
}
