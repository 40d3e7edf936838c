/*
 * Holds the Unity objects loaded for one bundle description and hands them out by type or by name.
 * The constructor copies the key and MD5 from the BundleRef, and Load fills the by-type table from
 * Resources before reporting back through the callback. A lookup that misses logs an error naming
 * the bundle path and returns null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;

namespace mastermind.hol.common
{
    public class LoadedAsset : ILoadedAsset
    {
        /// <summary>
        /// Protected so subclasses can fill the tables; in this class, Load writes only
        /// _assetByType.
        /// </summary>
        protected Dictionary<string, object> _assetByName;
        protected Dictionary<Type, object> _assetByType;
        protected BundleRef _src;

        string _md5;
        string _key;
        public LoadedAsset(BundleRef src)
        {
            _key = src.AssetKey;
            _assetByType = new Dictionary<Type, object>();
            _assetByName = new Dictionary<string, object>();
            _md5 = src.Md5;
            _src = src;
        }

        /// <summary>
        /// Callers that can't accept null should test ContainsType first, which does not log.
        /// </summary>
        public object AssetByType(Type type)
        {
            object result;
            if (_assetByType.TryGetValue(type, out result))
            {
                return result;
            }

            Logger.Error("tried to retrieve asset of type: {0} but was not in bundle named: {1}", type, _src.BundlePath);
            return null;
        }

        public object AssetByName(string name)
        {
            object result;
            if (_assetByName.TryGetValue(name, out result))
            {
                return result;
            }

            Logger.Error("tried to retrieve asset with name: {0} but was not in bundle named: {1}", name, _src.BundlePath);
            return null;
        }

        public bool ContainsType(Type type)
        {
            return _assetByType.ContainsKey(type);
        }

        public string Md5
        {
            get { return _md5; }
        }

        public string Key
        {
            get { return _key; }
        }

        /// <summary>
        /// Loads each file of the bundle from Resources and calls back synchronously with this
        /// instance. Files that fail to load are skipped silently, and of two files of the same type
        /// only the first is kept.
        /// </summary>
        public virtual void Load(Action<ILoadedAsset> callback)
        {
            foreach (var assetFile in _src.Files)
            {
                // Each asset path is joined under AssetLoader.ResourceBundlesPath. The Type mapped
                // from the asset's enum is passed along, so Resources.Load returns null both for a
                // missing file and for a file of another type.
                var fullPath = Path.Combine(AssetLoader.ResourceBundlesPath, assetFile.AssetPath);
                var fileType = AssetRef.EAssetTypeToTypeOf(assetFile.AssetType);
                var loadedResource = UnityEngine.Resources.Load(fullPath, fileType);
                if (loadedResource != null && !_assetByType.ContainsKey(fileType))
                {
                    _assetByType.Add(fileType, loadedResource);
                }
            }

            callback(this);
        }
    }
}
