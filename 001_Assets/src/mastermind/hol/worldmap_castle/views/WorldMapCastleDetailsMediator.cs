/*
 * Wires the castle details overlay on the world map to the rest of the game. On register it gives
 * the view the map camera and the UI camera found for the view's layer, then hooks up the enter
 * and view-opponent buttons and the overlay-close signal. Enter starts a castle battle through the
 * dungeon-entry signal. View opponent opens the player info popup. Closing dispatches the shown
 * signal with 0 and hides the overlay through the world map's popup manager.
 */
using Assets.scripts.mastermind.hol.battle.gamemodes;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.main;
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.worldmap_castle.models;

namespace mastermind.hol.worldmap_castle.views
{
    public class WorldMapCastleDetailsMediator : Mediator
    {
        [Inject] public WorldMapCastleDetailsView View { get; set; }
        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)] public IPopupManager WorldmapPopupManager { get; set; }
        [Inject(WorldMapContext.WorldMapElement.WorldMapCameraView)] public WorldMapCameraView WorldMapCameraView { get; set; }
        [Inject] public WorldMapCastleDetailsViewShownSignal WorldMapCastleDetailsViewShownSignal { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public EnterDungeonSignal EnterDungeonSignal { get; set; }
        [Inject] public IRemoteCastleModel RemoteCastleModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // The view needs both cameras to place itself over the castle's map position. One is
            // the world map camera; the other is the NGUI camera that renders the view's layer.
            View.Initalize(WorldMapCameraView.GetComponent<Camera>(), NGUITools.FindCameraForLayer(View.gameObject.layer));
            EventDelegate.Add(View.EnterButton.onClick, EnterCastleBattle);
            EventDelegate.Add(View.ViewOpponentButton.onClick, ViewOpponentClick);
            View.CloseOverlaySignal.AddListener(OnOverlayClose);
        }

        private void ViewOpponentClick()
        {
            // The info popup opens only when the castle has an owner id. A castle with a null
            // PlayerId ignores the click.
            if (View.Castle.PlayerId != null)
            {
                var playerInfoView = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
                playerInfoView.Populate(View.Castle.DisplayPlayerName, View.Castle.PlayerId, PlayerInfoPopupView.ViewState.Pvp);
            }
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.EnterButton.onClick, EnterCastleBattle);
            View.CloseOverlaySignal.RemoveListener(OnOverlayClose);
            base.OnRemove();
        }

        private void EnterCastleBattle()
        {
            // The game mode is built from the current king-of-the-hill data, the castle's static
            // data, and the affix that the castle model gives for this castle.
            EnterDungeonSignal.Dispatch(new KohCastleGameMode(RemoteCastleModel.GetKoh(), View.Castle.StaticKohCastle, RemoteCastleModel.GetKohAffix(View.Castle)));
        }

        private void OnOverlayClose()
        {
            // The 0 is sent before the overlay is hidden. The same pair of steps appears in the
            // node container mediator's popup handler.
            WorldMapCastleDetailsViewShownSignal.Dispatch(0);
            WorldmapPopupManager.HideOverlay<WorldMapCastleDetailsView>();
        }
    }
}
