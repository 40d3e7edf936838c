/*
 * Connects the world map's node container view to act data and keeps dungeon selection in step
 * with popups. On register, the view is given the map camera, and both act signals (one act or a
 * list of acts) are forwarded to View.Populate. Whenever the unnamed popup manager loads a popup
 * or an overlay, an empty dungeon group is broadcast and the dungeon overlay on the named world
 * map popup manager is hidden. OnRemove undoes each subscription made in OnRegister.
 */
using Assets.scripts.mastermind.hol.worldmap.common;
using System.Collections.Generic;
using UnityEngine;
using mastermind.hol.worldmap;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models.dungeon;

namespace Assets.scripts.mastermind.hol.worldmap.ui
{
    public class WorldMapNormalNodeContainerMediator : WorldMapMediator
    {
        [Inject]
        public WorldMapShowActSignal WorldMapShowActSignal { get; set; }
        
        [Inject]
        public WorldMapShowActsSignal WorldMapShowActsSignal { get; set; }
        
        [Inject]
        public WorldMapNodeContainerView View { get; set; }
        
        [Inject(WorldMapContext.WorldMapElement.WorldMapCameraView)]
        public WorldMapCameraView WorldMapCameraView { get; set; }
        
        /// <summary>
        /// Two popup managers are injected: this named one is where the dungeon overlay is hidden,
        /// while the unnamed one below is watched for loads.
        /// </summary>
        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager WorldPopupManager { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }
        
        [Inject]
        public WorldMapShowDungeonViewSignal WorldMapShowDungeonViewSignal { get; set; }
        
        public override void OnRegister()
        {
            base.OnRegister();
            // GetComponent returns null when the camera view's object has no Camera component, so
            // the container view would get null.
            View.Initialize(WorldMapCameraView.GetComponent<Camera>());

            PopupManager.PopupLoaded += OnPopupLoaded;
            // Popups and overlays share one handler, so either kind of load clears the selection.
            PopupManager.OverlayLoaded += OnPopupLoaded; 

            WorldMapShowActSignal.AddListener(OnShowAct);
            WorldMapShowActsSignal.AddListener(OnShowActs);
        }

        public override void OnRemove()
        {
            PopupManager.PopupLoaded -= OnPopupLoaded;
            PopupManager.OverlayLoaded -= OnPopupLoaded; 

            WorldMapShowActSignal.RemoveListener(OnShowAct);
            WorldMapShowActsSignal.RemoveListener(OnShowActs);

            // Base removal runs only after every handler added in OnRegister is detached.
            base.OnRemove();
        }

        protected override GameObject ViewGameObject
        {
            get { return View.gameObject; }
        }

        private void OnShowAct(IStaticAct act)
        {
            View.Populate(act);
        }

        private void OnShowActs(List<IStaticAct> acts)
        {
            View.Populate(acts);
        }

        private void OnPopupLoaded(GameObject popup)
        {
            // An empty list fails the Count > 0 test in WorldMapNormalNodeMediator, so every
            // normal node sets Selected to false.
            WorldMapShowDungeonViewSignal.Dispatch(new List<IStaticDungeon>());

            WorldPopupManager.HideOverlay<WorldMapDungeonView>();
        }
    }
}
