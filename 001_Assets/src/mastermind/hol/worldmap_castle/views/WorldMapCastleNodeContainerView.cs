/*
 * Places castle and act markers on the world map from two pools of marker objects. Each pool is a
 * list with a count of the entries in use. Clearing a pool hides its nodes and parks them off
 * screen, but does not destroy them, and resets the count. Getting a node reuses the next free
 * entry, or creates and initialises a new one. Both Populate overloads spread placement over
 * frames with a coroutine, and only start it while the object is active. Initialize must run
 * first, because new nodes receive the cameras it stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.worldmap.ui;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.dungeon;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace mastermind.hol.worldmap_castle.views
{
    public class WorldMapCastleNodeContainerView : View
    {
        [SerializeField] public GameObject WorldMapCastleNodeView;
        [SerializeField] public GameObject WorldMapActNodeView;
        private Camera _mapCamera;
        private Camera _uiCamera;
        /// <summary>
        /// The number of castle nodes in use this pass. Entries at and beyond this index are free
        /// for reuse.
        /// </summary>
        private int _nodeIndex;
        private int _actNodeIndex;
        private List<WorldMapCastleNodeView> _nodes = new List<WorldMapCastleNodeView>();
        private List<WorldMapActNodeView> _actNodes = new List<WorldMapActNodeView>();

        public void Initialize(Camera mapCamera)
        {
            _mapCamera = mapCamera;
            _uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        public void ClearNodes()
        {
            foreach (var node in _nodes)
            {
                node.gameObject.SetActive(false);
                // Hidden nodes are moved far off screen as well as deactivated.
                node.gameObject.transform.position = new Vector3(-1000, -1000);
            }
            _nodeIndex = 0;
        }

        private void ClearActNodes()
        {
            foreach (var node in _actNodes)
            {
                node.gameObject.SetActive(false);
                node.gameObject.transform.position = new Vector3(-1000, -1000);
            }
            _actNodeIndex = 0;
        }

        private WorldMapCastleNodeView GetNode(int castleStaticId)
        {
            // The search covers only the in-use prefix, so a castle already placed this pass gets
            // its existing node back and no duplicate is made.
            var node = _nodes.Take(_nodeIndex).FirstOrDefault((existing => existing.Castle.StaticId == castleStaticId));

            if (node == null)
            {
                // The pool grows only when every entry is in use. Otherwise the next free entry is
                // reused.
                if (_nodeIndex == _nodes.Count)
                {
                    _nodes.Add(NGUITools.AddChild(gameObject, WorldMapCastleNodeView).GetComponent<WorldMapCastleNodeView>());
                    _nodes[_nodeIndex].Initalize(_mapCamera, _uiCamera);
                }
                node = _nodes[_nodeIndex];
                _nodeIndex++;
            }

            node.gameObject.SetActive(true);
            return node;
        }

        private WorldMapActNodeView GetActNode()
        {
            // Act nodes are never matched by id; each call takes the next free entry.
            if (_actNodeIndex == _actNodes.Count)
            {
                _actNodes.Add(NGUITools.AddChild(gameObject, WorldMapActNodeView).GetComponent<WorldMapActNodeView>());
                _actNodes[_actNodeIndex].Initalize(_mapCamera, _uiCamera);
            }
            _actNodes[_actNodeIndex].gameObject.SetActive(true);
            return _actNodes[_actNodeIndex++];
        }

        public void Populate(IEnumerable<IStaticAct> acts)
        {
            ClearNodes();
            ClearActNodes();

            // StartCoroutine cannot run on an inactive GameObject. While this object is hidden,
            // the pools are still cleared, but no markers are placed.
            if (gameObject.activeSelf && gameObject.activeInHierarchy)
            {
                StartCoroutine(PlaceActs(acts));
            }
        }

        IEnumerator PlaceActs(IEnumerable<IStaticAct> acts)
        {
            var startTime = DateTime.Now;
            foreach (var act in acts)
            {
                var worldMapActNodeView = GetActNode();
                worldMapActNodeView.gameObject.SetActive(true);
                worldMapActNodeView.transform.position = new Vector3(-1000, -1000);
                worldMapActNodeView.Button.name = act.Name;
                worldMapActNodeView.Initalize(_mapCamera, _uiCamera);
                worldMapActNodeView.Populate(act);
                // When the Milliseconds part of the elapsed time exceeds 15, the coroutine yields
                // until the next frame and restarts the timer. Long lists are therefore placed
                // over several frames.
                if ((DateTime.Now - startTime).Milliseconds > 15)
                {
                    yield return null;
                    startTime = DateTime.Now;
                }
            }
        }

        public void Populate(IEnumerable<KohCastle> castles, CastleType castleType)
        {
            // Act nodes are cleared here, but castle nodes are not. The caller clears them with
            // ClearNodes when the act changes.
            ClearActNodes();

            if (gameObject.activeSelf && gameObject.activeInHierarchy)
            {
                StartCoroutine(PlaceCastles(castles, castleType));
            }
        }

        private IEnumerator PlaceCastles(IEnumerable<KohCastle> castles, CastleType castleType)
        {
            var startTime = DateTime.Now;
            foreach (var castle in castles)
            {
                var node = GetNode(castle.StaticId);
                // Each castle node is placed at the first world location of the castle.
                node.Populate(castle, castle.StaticKohCastle.WorldLocations.First(), castleType);

                if ((DateTime.Now - startTime).Milliseconds > 15)
                {
                    yield return null;
                    startTime = DateTime.Now;
                }
            }
        }
    }
}
