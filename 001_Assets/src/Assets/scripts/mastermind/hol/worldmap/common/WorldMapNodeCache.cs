/*
 * Pools prefab instances of T under a root. GetNode hands nodes out in order and instantiates
 * through NGUITools.AddChild only when every cached node is in use. Clear parks and deactivates
 * every node and rewinds the index for reuse. Init must run before the first GetNode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
    internal class WorldMapNodeCache<T> where T : Component
    {
        public readonly List<T> Nodes = new List<T>();

        private int _index;
        private GameObject _root;
        private GameObject _prefab;

        public WorldMapNodeCache() { }

        public void Init(GameObject root, GameObject prefab)
        {
            _root = root;
            _prefab = prefab;
        }

        public T GetNode()
        {
            if (_index == Nodes.Count)
            {
                Nodes.Add(NGUITools.AddChild(_root, _prefab).GetComponent<T>());
            }

            // Nodes reused after Clear come back still inactive and parked; reactivating them is
            // up to the caller.
            return (T)Nodes[_index++];
        }

        public void Clear()
        {
            foreach (T node in Nodes)
            {
                node.gameObject.transform.position = new Vector3(-1000, -1000);
                node.gameObject.SetActive(false);
            }

            _index = 0;
        }
    }
}
