/*
 * Connects the battle-start overlay's buttons and two battle signals to game actions. OnRegister
 * adds five button click handlers and two signal listeners, and OnRemove takes away the same set,
 * so the two lists have to change together. Clicking anywhere starts the battle, and autobattle
 * also starts it after queuing the autobattle choice. Retreat dispatches a retreat signal, the
 * camera button toggles replay recording in the dungeon model, and the header info button opens a
 * player popup for a PvP opponent.
 */
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using mastermind.hol.battle;
using mastermind.hol.battle.model;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.localization;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.battle.view
{
    class BattleStartMediator : Mediator
    {
        [Inject] public BattleStartView View { get; set; }
        [Inject] public RetreatDungeonSignal RetreatDungeonSignal { get; set; }
        [Inject] public BattleRunner BattleRunner { get; set; }
        [Inject] public IDungeonModel DungeonModel { get; set; }
        [Inject] public LeaderSelectedSignal LeaderSelectedSignal { get; set; }
        [Inject] public AutobattleSelectedSignal AutobattleSelectedSignal { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public IRemoteDataModel RemoteDataModel { get; set; }
        [Inject] public BattleStartSignal BattleStartSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // Each Add here has a matching Remove in OnRemove; adding a handler in only one place
            // leaves this mediator's methods in the button's delegate list after removal.
            EventDelegate.Add(View.ClickAnywhere.onClick, OnClickAnywhereClick);
            EventDelegate.Add(View.RetreatButton.onClick, OnRetreatTapped);
            EventDelegate.Add(View.AutoBattleButton.onClick, OnAutoBattleTapped);
            EventDelegate.Add(View.HeaderInfoButton.onClick, OnHeaderInfoClick);
            EventDelegate.Add(View.CameraButton.onClick, OnCameraButtonClick);
            LeaderSelectedSignal.AddListener(OnLeaderSelected);
            AutobattleSelectedSignal.AddListener(OnAutobattleSelected);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.ClickAnywhere.onClick, OnClickAnywhereClick);
            EventDelegate.Remove(View.RetreatButton.onClick, OnRetreatTapped);
            EventDelegate.Remove(View.AutoBattleButton.onClick, OnAutoBattleTapped);
            EventDelegate.Remove(View.HeaderInfoButton.onClick, OnHeaderInfoClick);
            EventDelegate.Remove(View.CameraButton.onClick, OnCameraButtonClick);
            LeaderSelectedSignal.RemoveListener(OnLeaderSelected);
            AutobattleSelectedSignal.RemoveListener(OnAutobattleSelected);
        }

        private void OnCameraButtonClick()
        {
            // The flag is kept in the dungeon model, and UpdateCameraButton reads it back through
            // DungeonModel.Instance to show or hide the slash, so the toggle has to happen before
            // the refresh.
            DungeonModel.RecordBattleReplay = !DungeonModel.RecordBattleReplay;
            View.UpdateCameraButton();
        }

        private void OnClickAnywhereClick()
        {
            BattleStartSignal.Dispatch();
        }

        private void OnAutoBattleTapped()
        {
            // The autobattle choice is queued on the battle proxy first, and then the battle is
            // started just as with a click anywhere.
            BattleProxy.Instance.EnqueueUserAction(UserActionCommandModel.SelectAutoBattle());
            BattleStartSignal.Dispatch();
        }

        private void OnLeaderSelected(IBattleCharacter battleCharacter)
        {
            // Only hides when the view recorded autobattle state; Hide(false) clears that flag,
            // removes the buttons and fades the subheader out before deactivating the overlay.
            if (View.AutoBattleUiEnabled)
                View.Hide(false);
        }

        private void OnAutobattleSelected()
        {
            View.ShowAutobattleUi();
        }

        private void OnRetreatTapped()
        {
            // Passes the current game mode and this battle's runner with the retreat request.
            RetreatDungeonSignal.Dispatch(DungeonModel.GameMode, new QuitDungeonParams(false, BattleRunner));
        }

        private void OnHeaderInfoClick()
        {
            // A non-null opponent id marks a PvP opponent, and without one the click does nothing;
            // BattleStartView.Show also only activates this button under the same condition.
            if (DungeonModel.GameMode.OpponentPlayerId != null)
            {
                var playerInfo = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
                playerInfo.Populate(DungeonModel.GameMode.OpponentPlayerName, DungeonModel.GameMode.OpponentPlayerId, PlayerInfoPopupView.ViewState.Pvp);
            }
        }
    }
}
