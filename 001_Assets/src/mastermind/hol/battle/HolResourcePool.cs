/*
 * Keeps stacks of inactive GameObject instances per asset key, shared through one static instance.
 * Acquire hands a pooled instance to the callback, first loading and instantiating one through
 * AssetLoader when the stack is empty or absent. The callback gets null when that load fails.
 * Release deactivates an instance and pushes it back, finding its key from the "key:number" name
 * that AddAssetInstance gave it. AssetLoader must be set before anything is loaded.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using mastermind.hol.common;
using UnityEngine;

namespace mastermind.hol.battle 
{
    public class HolResourcePool
    {
        private static readonly HolResourcePool _instance = new HolResourcePool();
        public static HolResourcePool Instance 
        { 
            get 
            {
                return _instance;
            }
        }

        /// <summary>
        /// Inactive instances waiting for reuse, keyed by asset key; Acquire pops from them and
        /// Release pushes onto them.
        /// </summary>
        private Dictionary<string, Stack<GameObject>> resourcesPool;
        
        public IAssetLoader AssetLoader { get; set; }
        public Transform Container { get; set; }

        /// <summary>
        /// Running counter appended to instance names so each one is unique; Clear resets it to 0.
        /// </summary>
        private int indexer;

        public HolResourcePool()
        {
            resourcesPool = new Dictionary<string, Stack<GameObject>>();
        }

        public void Acquire(GameObject gameObject, Action<GameObject> callback)
        {
            Acquire(gameObject.name, callback);
        }

        public void Acquire(string assetKey, Action<GameObject> callback)
        {
            // Loading adds exactly one instance, and the pop then runs in the load callback
            // whether the load succeeded or not.
            if (!resourcesPool.ContainsKey(assetKey) || (resourcesPool[assetKey].Count <= 0))
            {

                AddAssetInstance(assetKey, (bool success, bool cached) =>
                {
                    PopAsset(assetKey, callback);
                });
            }
            else
            {
                PopAsset(assetKey, callback);
            }
        }

        public void Release(GameObject resourceGameObject)
        {
            string resourceName = resourceGameObject.name;
            // Cuts the name at its last colon, so "spark:7" yields "spark". A name with no colon
            // makes Substring throw, so only instances named by AddAssetInstance can be released.
            resourceName = resourceName.Substring(0, resourceName.LastIndexOf(':'));

            // Unknown keys get a new stack, so an instance can still be released after Clear.
            if (!resourcesPool.ContainsKey(resourceName))
            {
                resourcesPool.Add(resourceName, new Stack<GameObject>());
            }

            resourceGameObject.SetActive (false);
            resourcesPool[resourceName].Push(resourceGameObject);
        }
        
        /// <summary>
        /// Loads one instance per key and calls callback once, after the last load reports, with
        /// the overall success and how many loads came from cache.
        /// </summary>
        public void AddAssetInstances(List<string> assetKeys, Action<bool, int> callback)
        {
            int loaded = 0;
            bool success = true;

            // A null list reports failure and an empty list reports success, both with zero cached
            // and no loading.
            if (assetKeys == null)
            {
                callback(false, 0);
                return;
            }
            else if (assetKeys.Count == 0)
            {
                callback(true, 0);
                return;
            }

            int numCached = 0;

            // Duplicate keys each load their own instance.
            foreach (string assetKey in assetKeys)
            {
                AddAssetInstance(assetKey, (loadSuccess, cached) =>
                {
                    if (cached)
                    {
                        ++numCached;
                    }

                    ++loaded;
                    success = success && loadSuccess;

                    if (loaded == assetKeys.Count)
                    {
                        callback(success, numCached);
                    }
                });
            }
        }
        
        /// <summary>
        /// Loads the asset, instantiates a deactivated copy under Container, and pushes it onto its
        /// key's stack; the callback gets success and the loader's cached flag.
        /// </summary>
        public void AddAssetInstance(string assetKey, Action<bool, bool> callback)
        {
            AssetLoader.GetLoadedAssetByKey(assetKey, (loadedAsset, cached) =>
            {
                if (loadedAsset == null)
                {
                    Logger.Warn("HolVisualFXPool Error: `{0}` asset key cannot be loaded", assetKey);
                    callback(false, false);
                    return;
                }

                if (!loadedAsset.ContainsType(typeof(GameObject)))
                {
                    Logger.Warn("HolVisualFXPool Error: `{0}` asset key does not contain a GameObject", assetKey);
                    callback(false, false);
                    return;
                }

                GameObject particleSystem = (GameObject)MonoBehaviour.Instantiate((GameObject)loadedAsset.AssetByType(typeof(GameObject)));
                // This "key:number" name is what Release parses to find the stack.
                particleSystem.name = string.Format("{0}:{1}", assetKey, indexer++);

                particleSystem.transform.parent = Container;
                particleSystem.SetActive(false);

                if (!resourcesPool.ContainsKey(assetKey))
                {
                    resourcesPool.Add(assetKey, new Stack<GameObject>());
                }

                resourcesPool[assetKey].Push(particleSystem);

                callback(true, cached);
            });
        }

        /// <summary>
        /// Destroys every pooled instance and forgets all keys; instances currently handed out are
        /// not in the pool and stay untouched.
        /// </summary>
        public void Clear()
        {
            foreach (KeyValuePair<string, Stack<GameObject>> kv in resourcesPool)
            {
                while (kv.Value.Count > 0)
                {
                    GameObject resource = kv.Value.Pop();
                    if (resource != null)
                    {
                        MonoBehaviour.Destroy(resource);
                    }
                }
            }
            resourcesPool.Clear();
            indexer = 0;
        }

        /// <summary>
        /// A missing key gives null. An existing but empty stack makes Pop throw
        /// InvalidOperationException, which also becomes null, as happens after a failed load.
        /// </summary>
        private void PopAsset(string assetKey, Action<GameObject> callback)
        {
            try
            {
                if (resourcesPool.ContainsKey(assetKey))
                {
                    GameObject particleSystem = resourcesPool[assetKey].Pop();
                    callback(particleSystem);
                }
                else
                {
                    callback(null);
                }
            }
            catch (InvalidOperationException)
            {
                callback(null);
            }
        }
    }
}
