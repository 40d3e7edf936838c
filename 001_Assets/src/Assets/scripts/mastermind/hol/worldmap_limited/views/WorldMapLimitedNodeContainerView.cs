/*
 * Places one node per limited dungeon group on the map and remembers each group's spot between
 * sessions. Nodes come from a pool that is reused on each Populate: unused nodes are hidden and
 * moved away, and new ones are created only when the pool runs out. Groups whose saved location
 * still exists keep it. Every other group gets a random free location from its first dungeon's
 * list, or a generated grid position when none is free. The saved mapping is then replaced with
 * only the groups placed in this call.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.mastermind.core.util;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.property;
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Linq;

namespace Assets.scripts.mastermind.hol.worldmap_limited.views
{
    public class WorldMapLimitedNodeContainerView : View
    {
        [SerializeField]
        public WorldMapLimitedNodeView Prefab;

        /// <summary>
        /// Pool of node views. Entries below _nodeIndex are in use for the current Populate.
        /// </summary>
        internal List<WorldMapLimitedNodeView> Nodes = new List<WorldMapLimitedNodeView>();

        private Camera _mapCamera;
        private Camera _uiCamera;

        private int _debugMapLocationX;
        /// <summary>
        /// Cursor for generated fallback positions. It is reset by ClearNodes, so each Populate
        /// lays out its fallback rows from the same start.
        /// </summary>
        private int _debugMapLocationZ = 50;
        private int _nodeIndex;

        /// <summary>
        /// Must run before Populate, because new nodes are initialised with these cameras.
        /// </summary>
        public void Initialize(Camera mapCamera)
        {
            _mapCamera = mapCamera;
            _uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        private void ClearNodes()
        {
            foreach (var node in Nodes)
            {
                node.gameObject.SetActive(false);
                // Hidden nodes are also moved far off the map.
                node.gameObject.transform.position = new Vector3(-1000, -1000);
            }

            _nodeIndex = 0;
            _debugMapLocationX = 0;
            _debugMapLocationZ = 50;
        }

        private WorldMapLimitedNodeView GetNode()
        {
            // Spawn another node if we need more
            if (_nodeIndex == Nodes.Count)
            {
                Nodes.Add(NGUITools.AddChild(gameObject, Prefab.gameObject).GetComponent<WorldMapLimitedNodeView>());
                Nodes[_nodeIndex].Initalize(_mapCamera, _uiCamera);
            }

            Nodes[_nodeIndex].gameObject.SetActive(true);

            // Returns the current node and moves the index on, so the next call hands out the next
            // pooled node.
            return Nodes[_nodeIndex++];
        }

        public void Populate(List<List<IStaticDungeon>> dungeonGroups)
        {
            // All nodes are released first, so a group missing from dungeonGroups loses its node.
            ClearNodes();

            // Maps each group's dungeon key to the id of the world location it was saved at.
            var MapLocations = UserSettings.Instance.Settings.LimitedDungeonLocations; 
            var newLocations = new Dictionary<string, int>();
            // clear out dead locations
            dungeonGroups.ForEach(group =>
            {
                string dungeonKey = group[0].DungeonKey();
                // The first pass restores saved spots, which means those groups take their ids
                // before any random choice is made in the second pass.
                if (MapLocations.ContainsKey(dungeonKey))
                {
                    IStaticWorldLocation location = StaticDataModel.Instance.Get<IStaticWorldLocation>(MapLocations[dungeonKey]);
                    if (location != null)
                    {
                        newLocations[dungeonKey] = location.Id;

                        WorldMapLimitedNodeView node = GetNode();
                        node.Populate(group, location);
                    }
                }
                
            });

            // give remaining nodes new locations
            dungeonGroups.ForEach(group =>
            {
                string dungeonKey = group[0].DungeonKey();
                // Groups restored in the first pass, and keys already placed in this pass, are
                // skipped.
                if (!newLocations.ContainsKey(dungeonKey))
                {
                    IStaticWorldLocation location = GetWorldMapLocation(group[0], newLocations);
                    newLocations[dungeonKey] = location.Id;
                    WorldMapLimitedNodeView node = GetNode();
                    node.Populate(group, location);
                }
            });
            // Keys of groups that are no longer present are dropped from the saved settings.
            UserSettings.Instance.Settings.LimitedDungeonLocations = newLocations; 
        }

        /// <summary>
        /// Visits the dungeon's locations in shuffled order and returns the first one whose id is
        /// not already used. If none is free, it builds a position on a fallback grid.
        /// </summary>
        private IStaticWorldLocation GetWorldMapLocation(IStaticDungeon staticDungeon, Dictionary<string, int> newLocations)
        {
            IStaticWorldLocation reusedLocation = null;
            IList<int> ids = Enumerable.Range(0, staticDungeon.WorldLocations.Count).ToList();
            ListUtil.Shuffle(ref ids);
            foreach (int index in ids)
            {
                IStaticWorldLocation location = staticDungeon.WorldLocations[index];
                // An id of 0 is accepted even when it is already taken, so locations with id 0 may
                // be shared by several nodes.
                if (!newLocations.Values.Contains(location.Id) || location.Id == 0) 
                {
                    reusedLocation = location;
                    break;
                }
            }

            // Also reached when the dungeon has no world locations at all.
            if (reusedLocation == null)
            {
                // if no free location is left, this will at least put them in rows of new locations.
                _debugMapLocationX += 100;
                // Starting from x 0 and z 50, the first fallback is at (120, 0, 50) and the sixth
                // at (620, 0, 50). The seventh goes past 600, so it wraps to (120, 0, -50).
                if (_debugMapLocationX > 600)
                {
                    _debugMapLocationX = 100;
                    _debugMapLocationZ = _debugMapLocationZ - 100;
                }
                return new StaticWorldLocation()
                {
                    Position = new MMVector3(20 + _debugMapLocationX, 0, _debugMapLocationZ)
                };
            }
            else
            {
                return reusedLocation;
            }
        }


    }
}
