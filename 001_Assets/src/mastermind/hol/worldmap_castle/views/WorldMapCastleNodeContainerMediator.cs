/*
 * Drives the world map's castle and act markers. The show-act signal shows the castles of one act.
 * The show-acts signal shows act markers instead and clears the selection. Castle-list changes
 * refresh the markers, but only while an act is selected. Every popup or overlay loaded through
 * the main popup manager closes the castle details overlay, unless the loaded object contains a
 * player info popup.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using Assets.scripts.mastermind.hol.worldmap;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.worldmap;
using UnityEngine;
using Assets.scripts.mastermind.hol.main;
using Assets.scripts.mastermind.hol.worldmap_castle.models;

namespace mastermind.hol.worldmap_castle.views
{
    public class WorldMapCastleNodeContainerMediator : WorldMapMediator
    {
        [Inject] public WorldMapCastleNodeContainerView View { get; set; }
        [Inject] public WorldMapShowActSignal WorldMapShowActSignal { get; set; }
        [Inject] public WorldMapShowActsSignal WorldMapShowActsSignal  { get; set; }
        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)] public IPopupManager WorldPopupManager { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public IRemoteCastleModel RemoteCastleModel { get; set;}

        [Inject] public WorldMapCastleDetailsViewShownSignal WorldMapCastleDetailsViewShownSignal { get; set; }
    
        protected override GameObject ViewGameObject { get { return View.gameObject; } }
    
        /// <summary>
        /// Holds the act whose castles are shown. It is null while act markers are shown. The
        /// update handler and the node-clearing check both depend on it.
        /// </summary>
        private IStaticAct _selectedAct;    
    
        public override void OnRegister()
        {
            base.OnRegister();
            // Each subscription made here is undone in OnRemove, so no handler keeps the mediator
            // alive after the view is gone.
            RemoteCastleModel.CastlesChanged += OnKohCastlesUpdated;
            PopupManager.PopupLoaded += OnPopupLoaded;
            // Popups and overlays share one handler, so either kind closes the details overlay.
            PopupManager.OverlayLoaded += OnPopupLoaded;
            WorldMapShowActSignal.AddListener(OnShowAct);
            WorldMapShowActsSignal.AddListener(OnShowActs);
        }
    
        public override void OnRemove()
        {
            RemoteCastleModel.CastlesChanged -= OnKohCastlesUpdated;
            PopupManager.PopupLoaded -= OnPopupLoaded;
            PopupManager.OverlayLoaded -= OnPopupLoaded;
            WorldMapShowActSignal.RemoveListener(OnShowAct);
            WorldMapShowActsSignal.RemoveListener(OnShowActs);
            base.OnRemove();
        }

        private void OnShowAct(IStaticAct act)
        {
            // Nodes are cleared only when the act changes. When the same act is shown again, the
            // existing nodes stay, and the view matches them to castles by static id and updates
            // them in place.
            if (_selectedAct != act)
            {
                View.ClearNodes();
            }

            _selectedAct = act;
            View.Populate(RemoteCastleModel.GetCastlesForAct(_selectedAct), RemoteCastleModel.GetKohType());
        }

        private void OnShowActs(List<IStaticAct> acts)
        {
            // Clearing the selection stops castle updates from redrawing castle markers over the
            // act markers.
            _selectedAct = null;
            View.Populate(acts);
        }

        private void OnKohCastlesUpdated(object sender, System.EventArgs e)
        {
            if (_selectedAct != null)
            {
                View.Populate(RemoteCastleModel.GetCastlesForAct(_selectedAct), RemoteCastleModel.GetKohType());
            }
        }

        private void OnPopupLoaded(GameObject popup)
        {
            // The search includes inactive children. A player info popup opened from the details
            // overlay, even while hidden, keeps the overlay open.
            var overlays = popup.GetComponentsInChildren<PlayerInfoPopupView>(true);
            if (overlays.Length == 0)
            {
                WorldMapCastleDetailsViewShownSignal.Dispatch(0);
                WorldPopupManager.HideOverlay<WorldMapCastleDetailsView>();
            }
        }
    }
}
