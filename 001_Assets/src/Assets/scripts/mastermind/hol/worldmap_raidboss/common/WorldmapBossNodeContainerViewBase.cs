/*
 * Keeps a pool of boss node views under this object and fills it from a boss list. Initialize
 * stores the map camera and finds the UI camera for this object's layer. It has to run before the
 * first node is created, because each new node receives both cameras. Populate hides every pooled
 * node, then reuses or creates one node for each battle that is not complete.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using strange.extensions.mediation.impl;
using System;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using Assets.scripts.mastermind.hol.worldmap_raidboss.views;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.common
{
    public class WorldmapBossNodeContainerViewBase : View
    {
        [SerializeField]
        public WorldmapRaidbossNodeView Prefab;

        private Camera _mapCamera;
        private Camera _uiCamera;

        private int _nodeIndex;
        private readonly List<WorldmapRaidbossNodeView> _nodes = new List<WorldmapRaidbossNodeView>();

        public void Initialize(Camera mapCamera)
        {
            _mapCamera = mapCamera;
            _uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        private void ClearNodes()
        {
            foreach (WorldmapRaidbossNodeView node in _nodes)
            {
                node.gameObject.SetActive(false);
                node.gameObject.transform.position = new Vector3(-1000, -1000);
            }

            _nodeIndex = 0;
        }

        private WorldmapRaidbossNodeView GetNode()
        {
            // The pool grows only when every existing node is in use. Nodes are never destroyed,
            // so the pool stays at the largest number of incomplete battles seen so far.
            if (_nodeIndex == _nodes.Count)
            {
                _nodes.Add(NGUITools.AddChild(gameObject, Prefab.gameObject).GetComponent<WorldmapRaidbossNodeView>());
                _nodes[_nodeIndex].Initalize(_mapCamera, _uiCamera,true);
            }

            _nodes[_nodeIndex].gameObject.SetActive(true);
            return _nodes[_nodeIndex++];
        }

        public void Populate(IBossListDisplayModel model, IEnumerable<IBossBattleDisplayModel> battles)
        {
            if (model == null)
                return;

            ClearNodes();

            int locationIndex = 0;

            foreach (var battle in battles)
            {
                if (!battle.IsComplete)
                {
                    var node = GetNode();
                    node.Populate(model, battle, model.StaticDungeon.WorldLocations[locationIndex]);
                }

                // The index also advances past completed battles, so each battle stays paired with
                // the location at its own position. For example, the third battle always uses
                // WorldLocations[2].
                locationIndex++;
            }
        }
    }
}
