/*
 * Builds one town node per interactable location and keeps the level-gated ones shown or hidden.
 * On register it subscribes to the locations signal and the level-up signal, then asks for the
 * town camera. Only after the camera callback stores the camera does it request the interactable
 * locations. Each locations reply rebuilds every node from scratch and records it by interactable
 * type. ToggleTownNodes reads that map to show or hide the Castle and PersonalBoss nodes, both
 * after each build and on every level-up.
 */
using mastermind.core.util;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.hol.town;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.town
{
    /// <summary>
    /// Displays town elements, like in town buildings and nav buttons.
    /// </summary>
    public class TownNodeContainerMediator : WorldMapMediator
    {
        /// <summary>
        /// Camera returned by the TownGetCameraSignal callback; it is passed to each node as the
        /// first camera in Initalize.
        /// </summary>
        private Camera _townCamera;

        /// <summary>
        /// Nodes of the latest build, keyed by interactable type; this stays null until the first
        /// locations reply, which is why ToggleTownNodes checks for null before using it.
        /// </summary>
        private Dictionary<TownInteractable, TownNodeView> _townNodeViews;

        [Inject]
        public TownGetInteractablesLocations TownGetInteractablesLocations { get; set; }

        [Inject]
        public TownInteractablesLocationSignal TownInteractablesLocationSignal { get; set; }

        [Inject]
        public TownNodeContainerView View { get; set; }

        [Inject]
        public TownGetCameraSignal TownGetCameraSignal { get; set; }
        
        [Inject]
        public tutorial.ITutorialController TutorialController { get; set; }

        [Inject]
        public PlayerLevelUpSignal PlayerLevelUpSignal { get; set; }

        [Inject]
        public IRemoteCastleModel RemoteCastleModel { get; set; }

        protected override GameObject ViewGameObject { get { return View.gameObject; } }

        public override void OnRegister()
        {
            base.OnRegister();

            TownInteractablesLocationSignal.AddListener(OnTownPopulateLabels);
            PlayerLevelUpSignal.AddListener(ToggleTownNodes);

            // The location request is dispatched from inside the camera callback, so the camera is
            // stored before any nodes are requested.
            TownGetCameraSignal.Dispatch(
                townCamera =>
                    {
                        _townCamera = townCamera;

                        TownGetInteractablesLocations.Dispatch();
                    });
        }

        public override void OnRemove()
        {
            // Both listeners are removed before the base cleanup runs, in the reverse of the order
            // used in OnRegister.
            TownInteractablesLocationSignal.RemoveListener(OnTownPopulateLabels);
            PlayerLevelUpSignal.RemoveListener(ToggleTownNodes);

            base.OnRemove();
        }

        private void OnTownPopulateLabels(List<TownInteractableObject> interactableObjects)
        {
            var townNodePrefab = Resources.Load<GameObject>("scenes/town/TownNodeView");
            // Each node gets two cameras: the town camera stored earlier and the camera that
            // renders the UI layer, found through NGUI.
            var townCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
    
            // Old children and the old map are discarded, so a repeated reply replaces the nodes
            // instead of adding to them; a list holding the same interactable type twice would
            // make Dictionary.Add throw.
            View.gameObject.ClearChildren();
            _townNodeViews = new Dictionary<TownInteractable, TownNodeView>();

            foreach (var interactableObject in interactableObjects)
            {
                var townNodeView = NGUITools.AddChild(View.gameObject, townNodePrefab).GetComponent<TownNodeView>();
                _townNodeViews.Add(interactableObject.InteractableType, townNodeView);

                // The node is anchored at the world position of the interactable's label object,
                // converted to MMVector3.
                var position = interactableObject.LabelObject.transform.position.ToMMVector3();

                townNodeView.Initalize(_townCamera, townCamera, false);

            // Each type picks a localization key, an optional in-app notification and a minimum
            // player level, where 0 means the node is never locked; a type not listed here gets a
            // node that is never populated.
            switch (interactableObject.InteractableType)
                {
                    case TownInteractable.Guild:
                        townNodeView.Populate("TOWN_GUILD", position, InAppNotificationManager.GuildNav, 0);
                        break;
                    case TownInteractable.Harvester:
                        townNodeView.Populate("TOWN_HARVESTER", position, InAppNotificationManager.HarvesterNav, StaticGameProp.HarvesterMinLevel);
                        break;
                    case TownInteractable.Heroes:
                        townNodeView.Populate("TOWN_HEROES", position, InAppNotificationManager.HeroesNav, 0);
                        break;
                    case TownInteractable.Limited:
                        townNodeView.Populate("TOWN_ELITE", position, InAppNotificationManager.FightNewLimitedDungeons, StaticGameProp.LimitedPveMinLevel);
                        break;
                    case TownInteractable.Pve:
                        townNodeView.Populate("TOWN_DUNGEONS", position, null, 0);
                        // The Pve arrow shows only while no tutorial is running and the final
                        // recommended dungeon is not yet completed; the node re-runs this check
                        // every frame.
                        townNodeView.SetArrowActive(()=> { return !TutorialController.HasActiveTutorial && !RemoteDataModel.Instance.PlayerDungeonList.GetCompletedDungeonStaticIds()
                                                                    .Contains(StaticGameProp.FinalRecommendedDungeonId); });
                        break;
                    case TownInteractable.Pvp:
                        townNodeView.Populate("TOWN_MULTIPLAYER", position, null, StaticGameProp.PvpMinLevel);
                        break;
                    case TownInteractable.RaidBoss:
                        townNodeView.Populate("TOWN_RAIDBOSS", position, InAppNotificationManager.RaidBoss, StaticGameProp.RaidBossMinLevel);
                        break;
                    case TownInteractable.Castle:
                        // No fixed key is given here; the function picks the guild castle key or
                        // the regular one each time the node refreshes its label.
                        townNodeView.Populate(null, position, InAppNotificationManager.CastlesNav, StaticGameProp.KohCastleMinLevel, () => RemoteCastleModel.GetKohType() == CastleType.GuildCastle ? "TOWN_CASTLE_GUILD" : "TOWN_CASTLE");
                        break;
                    case TownInteractable.PersonalBoss:
                        townNodeView.Populate("TOWN_PERSONALBOSS", position, null, StaticGameProp.PersonalRaidBossMinLevel);
                        // The node is hidden at once when personal raid boss is disabled, and
                        // ToggleTownNodes below can also hide it by level.
                        townNodeView.gameObject.SetActive(StaticGameProp.EnablePersonalRaidBoss);
                        break;
                }
            }
            // The level gates are applied straight after building, so they hold before any
            // level-up arrives.
            ToggleTownNodes();
        }

        private void ToggleTownNodes()
        {
            if (_townNodeViews != null)
            {
                TownNodeView townNodeView;
                if (_townNodeViews.TryGetValue(TownInteractable.Castle, out townNodeView))
                {
                    // A node is shown only when its feature is enabled and either hiding below the
                    // minimum level is off or the player has reached that level; for example, min
                    // level 20, player level 15 and hiding on gives false. Nodes of other types
                    // are not touched here.
                    var active = StaticGameProp.EnableKoh && (!StaticGameProp.HideKohIfBelowMinLevel || StaticGameProp.KohCastleMinLevel <= RemoteDataModel.Instance.Player.Level);
                    townNodeView.gameObject.SetActive(active);
                }
                if (_townNodeViews.TryGetValue(TownInteractable.PersonalBoss, out townNodeView))
                {
                    var active = StaticGameProp.EnablePersonalRaidBoss && (!StaticGameProp.HidePersonalBossIfBelowMinLevel || StaticGameProp.PersonalRaidBossMinLevel <= RemoteDataModel.Instance.Player.Level);
                    townNodeView.gameObject.SetActive(active);
                }
            }
        }
    }

    public class TownNodeContainerView : View
    {
    }
}
