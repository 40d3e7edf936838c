/*
 * Mediates one normal world map node. A tap on the node's button sends the node's dungeon group,
 * its first dungeon and its world location to the load signal, but only when that first dungeon is
 * unlocked. Each broadcast of a shown dungeon group sets Selected on the node: true only when the
 * group's first GroupId matches the node's own.
 */
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.worldmap;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap.ui
{
    public class WorldMapNormalNodeMediator : Mediator
    {
        [Inject] public WorldMapNormalNodeView View { get; set; }

        [Inject] public WorldMapLoadDungeonViewSignal WorldMapLoadDungeonViewSignal { get; set; }

        [Inject] public WorldMapShowDungeonViewSignal WorldMapShowDungeonViewSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.Button.onClick, OnNodeTapped);
            WorldMapShowDungeonViewSignal.AddListener(OnWorldMapShowDungeonView);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.Button.onClick, OnNodeTapped);
            WorldMapShowDungeonViewSignal.RemoveListener(OnWorldMapShowDungeonView);
            base.OnRemove();
        }

        private void OnNodeTapped()
        {
            // DungeonGroup must hold at least one dungeon, because First throws on an empty list.
            IStaticDungeon dungeonButton = View.DungeonGroup.First();

            // Taps on a locked node do nothing.
            if (dungeonButton.IsUnlocked())
            {
                WorldMapLoadDungeonViewSignal.Dispatch(
                    View.DungeonGroup,
                    dungeonButton,
                    View.WorldLocation);
            }
        }

        private void OnWorldMapShowDungeonView(List<IStaticDungeon> dungeonGroup)
        {
            // The Count test runs first, so First is never called on an empty broadcast. Groups
            // are compared only by the GroupId of their first entries.
            if (dungeonGroup.Count > 0 && dungeonGroup.First().GroupId == View.DungeonGroup.First().GroupId)
            {
                View.Selected = true;
            }
            else
            {
                View.Selected = false;
            }
        }
    }
}
