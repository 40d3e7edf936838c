/*
 * Wires the client-updated popup's button so that a tap opens the link stored in localization
 * under GOOGLEPLAY_URL. The handler is added on register and removed on remove.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.localization;
using strange.extensions.mediation;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups
{
    public class ClientUpdatedPopupMediator : Mediator
    { 
        [Inject]
        public ClientUpdatedPopupView View { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.Button.onClick, OnClientUpdatedButtonClick);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.Button.onClick, OnClientUpdatedButtonClick);
            base.OnRemove();
        }

        private void OnClientUpdatedButtonClick()
        {
            // The popup stays open; only the external link is opened.
            Application.OpenURL(LocalizationModel.Instance.Get("GOOGLEPLAY_URL"));
        }
        
    }
}
