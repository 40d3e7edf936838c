/*
 * Base mediator for boss node containers on the world map. On register it subscribes one handler
 * to both the popup-loaded and the overlay-loaded events of the general popup manager. On remove
 * it unsubscribes both before calling the base removal. Subclasses supply OnPopupLoaded, which
 * therefore runs for popups and overlays alike.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using Assets.scripts.mastermind.hol.worldmap_raidboss.views;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.common
{
    public abstract class WorldmapBossNodeContainerMediatorBase : WorldMapMediator
    {
        [Inject]
        public WorldmapOnBossDetailsHiddenSignal WorldmapOnBossDetailsHiddenSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager WorldPopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            PopupManager.PopupLoaded += OnPopupLoaded;
            PopupManager.OverlayLoaded += OnPopupLoaded;
        }

        public override void OnRemove()
        {
            PopupManager.PopupLoaded -= OnPopupLoaded;
            PopupManager.OverlayLoaded -= OnPopupLoaded;
            base.OnRemove();
        }

        protected abstract void OnPopupLoaded(GameObject popup);
    }
}
