/*
 * Links the game-updated popup to the game. OnRegister adds a listener to the view's ReloadTapped
 * signal and OnRemove takes it away again. A reload tap closes every open popup and then
 * dispatches GameDataUpdatedSignal.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups
{
    public class GameUpdatedPopupMediator : Mediator
    {
        [Inject] public GameUpdatedPopupView View { get; set; }
        [Inject] public GameDataUpdatedSignal GameDataUpdatedSignal { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnActivate();
            this.View.ReloadTapped.AddListener(this.OnReloadTapped);
        }

        public override void OnRemove()
        {
            this.View.ReloadTapped.RemoveListener(this.OnReloadTapped);
            base.OnDeactivate();
        }

        private void OnReloadTapped()
        {
            // All popups are dismissed before the update signal goes out, and this popup is among
            // them.
            this.PopupManager.DismissAllPopups();
            this.GameDataUpdatedSignal.Dispatch();
        }
    }
}
