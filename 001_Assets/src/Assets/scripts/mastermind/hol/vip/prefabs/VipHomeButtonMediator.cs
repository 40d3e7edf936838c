/*
 * A Strange mediator that ties the injected VipHomeButtonView to RemoteDataModel.Instance.
 * OnRegister hooks the button and PlayerChanged and draws the badge once, and OnRemove unhooks
 * both.
 */
using System.ComponentModel;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.vip.prefabs
{
    /// <summary>
    /// Keeps the VIP tile's badge on the player's VIP level and opens the VIP popup on a tap.
    /// </summary>
    public class VipHomeButtonMediator : Mediator
    {
        [Inject]
        public VipHomeButtonView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.Button.onClick, OnButtonClick);
            RemoteDataModel.Instance.PlayerChanged += OnPlayerChanged;
            // Called once directly so the badge is right before any change event; the optional
            // parameters let one method serve both as event handler and as this plain call.
            OnPlayerChanged();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.Button.onClick, OnButtonClick);
            // Without this the static model's event would keep a reference to this mediator and
            // keep repopulating its view after removal.
            RemoteDataModel.Instance.PlayerChanged -= OnPlayerChanged;
        }

        private void OnPlayerChanged(object sender = null, PropertyChangedEventArgs e = null)
        {
            View.VipIcon.Populate(RemoteDataModel.Instance.Player, VipIconSize.Home);
        }

        private void OnButtonClick()
        {
            PopupManager.LoadPopup(Popups.VipPopup);
        }
    }
}
