/*
 * Mediates the raid boss node container. It gives the base class the injected view's GameObject.
 * When a popup loads, it announces that the details were hidden and then hides the raid boss
 * details overlay through the inherited popup manager.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.worldmap_raidboss.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.views
{
    public class WorldmapRaidbossNodeContainerMediator : WorldmapBossNodeContainerMediatorBase
    {
        [Inject]
        public WorldmapRaidbossNodeContainerView View { get; set; }

        protected override GameObject ViewGameObject
        {
            get
            {
                return View.gameObject;
            }
        }

        protected override void OnPopupLoaded(GameObject popup)
        {
            // Dispatching first lets listeners such as node mediators clear their selection.
            WorldmapOnBossDetailsHiddenSignal.Dispatch();
            WorldPopupManager.HideOverlay<WorldmapRaidbossDetailsView>();
        }
    }
}
