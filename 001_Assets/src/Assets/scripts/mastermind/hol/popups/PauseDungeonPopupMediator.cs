/*
 * Handles the dungeon pause popup. Continue dismisses the popup and unpauses the battle through
 * BattleProxy. Quit, handled by OnQuickClick, dismisses the popup and dispatches
 * RetreatDungeonSignal with the dungeon model's current game mode and a QuitDungeonParams built
 * from false and the injected BattleRunner.
 */
using Assets.scripts.mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups
{
    public class PauseDungeonPopupMediator : Mediator
    {
        [Inject] public PauseDungeonPopupView View { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public global::mastermind.hol.battle.model.IDungeonModel DungeonModel { get; set; }
        [Inject] public global::mastermind.hol.battle.RetreatDungeonSignal RetreatDungeonSignal { get; set; }
        [Inject] public global::mastermind.hol.battlesim.BattleRunner BattleRunner { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(this.View.ContinueButton.onClick, OnContinueClick);
            EventDelegate.Add(this.View.QuitButton.onClick, OnQuickClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(this.View.ContinueButton.onClick, OnContinueClick);
            EventDelegate.Remove(this.View.QuitButton.onClick, OnQuickClick);
        }

        private void OnContinueClick()
        {
            this.PopupManager.DismissPopup<PauseDungeonPopupView>();
            // The battle is resumed only after the popup has been dismissed.
            global::mastermind.hol.battlesim.model.BattleProxy.Instance.UnpauseBattle();
        }

        private void OnQuickClick()
        {
            this.PopupManager.DismissPopup<PauseDungeonPopupView>();
            // The game mode comes from the injected dungeon model at the moment of the tap.
            this.RetreatDungeonSignal.Dispatch(DungeonModel.GameMode, new Assets.scripts.mastermind.hol.battle.model.QuitDungeonParams(false, this.BattleRunner));
        }
    }
}
