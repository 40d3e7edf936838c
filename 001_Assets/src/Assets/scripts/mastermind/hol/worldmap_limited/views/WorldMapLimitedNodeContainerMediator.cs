/*
 * Ties the limited map's node container to map-wide events. A deep-link signal pans the camera to
 * the node whose group matches the dungeon and opens the dungeon view for it. When the main popup
 * manager loads a popup or an overlay, it hides the world dungeon overlay and dispatches an empty
 * dungeon list. Node mediators read that empty list as "deselect". Handlers are attached in
 * OnRegister and detached in OnRemove.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.settings.model;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap.ui;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.property;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_limited.views
{
    public class WorldMapLimitedNodeContainerMediator : WorldMapMediator
    {
        [Inject]
        public WorldMapLimitedNodeContainerView View { get; set; }

        [Inject]
        public WorldMapLimitedDeepLinkSignal WorldMapLimitedDeepLinkSignal { get; set; }

        [Inject]
        public WorldMapLoadDungeonViewSignal WorldMapLoadDungeonViewSignal { get; set; }

        [Inject]
        public CameraPanToSignal CameraPanToSignal { get; set; }

        [Inject]
        public WorldMapShowDungeonViewSignal WorldMapShowDungeonViewSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        /// <summary>
        /// A separate popup manager bound for the world map, used here only to hide the dungeon
        /// overlay; popup events are read from the main PopupManager.
        /// </summary>
        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager WorldPopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            WorldMapLimitedDeepLinkSignal.AddListener(OnDeepLink);
            PopupManager.PopupLoaded += OnPopupLoaded;
            PopupManager.OverlayLoaded += OnPopupLoaded;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            PopupManager.PopupLoaded -= OnPopupLoaded;
            PopupManager.OverlayLoaded -= OnPopupLoaded;
            WorldMapLimitedDeepLinkSignal.RemoveListener(OnDeepLink);
        }

        /// <summary>
        /// Supplies the view's GameObject to the WorldMapMediator base class.
        /// </summary>
        protected override GameObject ViewGameObject { get { return View.gameObject; } }

        private void OnDeepLink(IStaticDungeon dungeon)
        {
            foreach (var node in View.Nodes)
            {
                // Matches on the GroupId of each node's first dungeon, and only the first matching
                // node is used. If no node matches, nothing happens.
                if (node.DungeonGroup[0].GroupId == dungeon.GroupId)
                {
                    // The camera target is the node's position moved along z by the autopan
                    // offset, not the node itself.
                    var zOffsetPosition = new MMVector3(0, 0, StaticGameProp.WorldMapAutopanVerticalOffset);
                    CameraPanToSignal.Dispatch(node.WorldLocation.Position + zOffsetPosition);
                    // Opens the whole group, with the deep-linked dungeon as the chosen entry.
                    WorldMapLoadDungeonViewSignal.Dispatch(node.DungeonGroup, dungeon, node.WorldLocation);
                    break;
                }
            }
        }

        private void OnPopupLoaded(GameObject popup)
        {
            WorldPopupManager.HideOverlay<WorldMapDungeonView>();
            // An empty list clears the Selected flag on every node, since node mediators select
            // only when the list is non-empty.
            WorldMapShowDungeonViewSignal.Dispatch(new List<IStaticDungeon>());
        }
    }
}
