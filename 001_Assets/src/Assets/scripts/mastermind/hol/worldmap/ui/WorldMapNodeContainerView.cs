/*
 * Keeps pooled node views for the world map: one cache for dungeon-group nodes and one for act
 * nodes. Start prewarms 50 normal nodes and 5 act nodes, then clears both caches. Initialize must
 * supply the map camera before Populate, since every node is handed both cameras. Each Populate
 * overload clears both caches, takes one node per dungeon group or per act, activates it, names
 * its button and fills it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap.ui
{
    public class WorldMapNodeContainerView : View
    {
        [SerializeField]
        public GameObject WorldMapNormalNodeView;

        [SerializeField]
        public GameObject WorldMapActNodeView;

        private Camera _mapCamera;

        private Camera _uiCamera;

        private readonly WorldMapNodeCache<WorldMapNormalNodeView> _normalNodes = new WorldMapNodeCache<WorldMapNormalNodeView>();

        private readonly WorldMapNodeCache<WorldMapActNodeView> _actNodes = new WorldMapNodeCache<WorldMapActNodeView>();

        protected override void Start()
        {
            base.Start();
            _normalNodes.Init(gameObject, WorldMapNormalNodeView);
            _actNodes.Init(gameObject, WorldMapActNodeView);
         
            // Creating nodes up front means later Populate calls can reuse them. Clear then resets
            // both caches before any act is shown.
            for (int i = 0; i < 50; i++)
            {
                _normalNodes.GetNode();
            }
            for (int i = 0; i < 5; i++)
            {
                _actNodes.GetNode();
            }
            Clear();
        }

        public void Initialize(Camera mapCamera)
        {
            _mapCamera = mapCamera;
            // The UI camera is the one NGUI finds for this object's layer.
            _uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        private void Clear()
        {
            _normalNodes.Clear();
            _actNodes.Clear();
        }

        public void Populate(IStaticAct act)
        {
            Clear();
            foreach (List<IStaticDungeon> dungeons in act.DungeonGroups)
            {
                WorldMapNormalNodeView nodeView = _normalNodes.GetNode();
                nodeView.gameObject.SetActive(true);
                // Each node starts at (-1000, -1000) before Initalize and Populate run on it.
                nodeView.transform.position = new Vector3(-1000f, -1000f);
                // Each dungeon group must be non-empty, since First throws on an empty list. The
                // button takes the first variant's name.
                nodeView.Button.name = dungeons.First().Name;
                nodeView.Initalize(_mapCamera, _uiCamera, true);
                nodeView.Populate(dungeons);
            }
        }

        public void Populate(List<IStaticAct>  acts)
        {
            Clear();
            foreach (IStaticAct act in acts)
            {
                WorldMapActNodeView nodeView = _actNodes.GetNode();
                nodeView.gameObject.SetActive(true);
                nodeView.transform.position = new Vector3(-1000f, -1000f);
                nodeView.Button.name = act.Name;
                nodeView.Initalize(_mapCamera, _uiCamera, true);
                nodeView.Populate(act);
            }
        }
    }
}
