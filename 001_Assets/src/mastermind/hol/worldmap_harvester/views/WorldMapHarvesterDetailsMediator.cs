/*
 * Handles the start and close actions of the detail overlay for the player's own harvester on the
 * world map. Starting dispatches the view's PlayerHarvester through StartHarvesterSignal and then
 * closes the overlay. Closing dispatches a newly constructed PlayerHarvester and hides the overlay
 * through the world map popup manager.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.gamedata.models.harvester;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.worldmap_harvester.views
{
    public class WorldMapHarvesterDetailsMediator : Mediator
    {
    	#region Properties
        [Inject]
        public WorldMapHarvesterDetailsView View { get; set; }

        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager PopupManager {get;set;}

        [Inject(WorldMapContext.WorldMapElement.WorldMapCameraView)]
        public WorldMapCameraView WorldMapCameraView { get; set; }

		[Inject]
		public StartHarvesterSignal StartHarvesterSignal { get; set; }

        [Inject]
        public WorldMapShowPlayerHarvesterViewSignal WorldMapShowPlayerHarvesterViewSignal { get; set; }

        #endregion

        #region Mediator

        public override void OnRegister()
        {
            base.OnRegister();

            // Gives the overlay the world map camera and the NGUI camera for its layer. The close
            // listener and click delegate added here are removed in OnRemove.
            View.Initalize(WorldMapCameraView.GetComponent<Camera>(), NGUITools.FindCameraForLayer(View.gameObject.layer));
            View.CloseOverlaySignal.AddListener(OnOverlayClose);
            EventDelegate.Add(View.StartMiningButton.onClick, OnStartMiningButtonTapped);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.CloseOverlaySignal.RemoveListener(OnOverlayClose);
            EventDelegate.Remove(View.StartMiningButton.onClick, OnStartMiningButtonTapped);
        }

        #endregion

        #region Button Delegates

        private void OnStartMiningButtonTapped()
        {
        	StartHarvesterSignal.Dispatch(View.PlayerHarvester);
            // The start signal carries the view's harvester before OnOverlayClose sends out its
            // new PlayerHarvester.
            OnOverlayClose();
        }

        private void OnOverlayClose()
        {
            WorldMapShowPlayerHarvesterViewSignal.Dispatch(new PlayerHarvester());
            // Hidden through the popup manager injected under the world map key, not a main popup
            // manager.
            PopupManager.HideOverlay<WorldMapHarvesterDetailsView>();
        }

        #endregion
    }
}
