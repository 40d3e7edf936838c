/*
 * Drives a single limited-map node. A tap on an unlocked node opens the dungeon view for its
 * group. A tap on a locked node opens a purchase popup for the group's last dungeon, and the nodes
 * are refreshed once the purchase callback runs. The node's selection follows the dungeon
 * currently shown. Each frame, the node's countdown is updated until its first dungeon stops being
 * active, and then a single node refresh is requested.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.store.popups;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.item;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_limited.views
{
    class WorldMapLimitedNodeMediator : Mediator
    {
        [Inject]
        public WorldMapLimitedNodeView View { get; set; }

        [Inject]
        public WorldMapLoadDungeonViewSignal WorldMapLoadDungeonViewSignal { get; set; }

        [Inject]
        public WorldMapLimitedRefreshNodesSignal WorldMapLimitedRefreshNodesSignal { get; set; }

        [Inject]
        public WorldMapShowDungeonViewSignal WorldMapShowDungeonViewSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.Button.onClick, OnNodeTapped);
            WorldMapShowDungeonViewSignal.AddListener(OnWorldMapShowDungeonView);
        }

        public override void OnRemove()
        {
            // Listeners are detached before base.OnRemove, the reverse of the order used in
            // OnRegister.
            EventDelegate.Remove(View.Button.onClick, OnNodeTapped);
            WorldMapShowDungeonViewSignal.RemoveListener(OnWorldMapShowDungeonView);
            base.OnRemove();
        }

        private void OnNodeTapped()
        {
            // Any tap hides the "new" marker, whether or not the node is locked.
            View.NewLabel.SetActive(false);
            if (View.IsLocked)
            {
                // The item to buy comes from the last dungeon of the group, not the first.
                IStaticItem item = StaticItem.GetItemFromDungeon(View.DungeonGroup.Last());
                PurchaseDungeonPopupView popup = PopupManager.LoadPopup<PurchaseDungeonPopupView>(Popups.PurchaseDungeonPopupView);
                popup.Populate(item, () =>
                {
                    WorldMapLimitedRefreshNodesSignal.Dispatch();
                });
            }
            else
            {
                // Opens the group with its first dungeon as the chosen entry.
                WorldMapLoadDungeonViewSignal.Dispatch(View.DungeonGroup, View.DungeonGroup[0], View.WorldLocation);
            }
        }

        private void OnWorldMapShowDungeonView(List<IStaticDungeon> dungeonGroup)
        {
            // Selected only when the shown group's first GroupId matches this node's, and an empty
            // list deselects every node.
            View.Selected = dungeonGroup.Count > 0 && dungeonGroup.First().GroupId == View.DungeonGroup.First().GroupId;
        }

        protected void Update()
        {
            // A null FirstDungeon stops the per-frame work.
            if (View.FirstDungeon != null)
            {
                if (View.FirstDungeon.IsActive())
                {
                    View.TimeLeftLabel.text = View.FirstDungeon.GetTimeRemaining();
                }
                else
                {
                    // It is cleared before the refresh is dispatched, so the refresh is sent once
                    // instead of on every frame.
                    View.FirstDungeon = null;
                    WorldMapLimitedRefreshNodesSignal.Dispatch();
                }
            }
        }
    }
}
