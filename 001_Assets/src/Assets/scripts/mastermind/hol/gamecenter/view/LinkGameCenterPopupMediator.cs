/*
 * Pauses the tutorial controller when the link popup's mediator activates and resumes it when the
 * mediator deactivates, so the tutorial stays paused for as long as the popup is up.
 */
using Assets.scripts.mastermind.hol.tutorial;
using Assets.scripts.mastermind.UI;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.gamecenter.view
{
    public class LinkGameCenterPopupMediator : Mediator
    {
        [Inject]
        public LinkGameCenterPopupView View { get; set; }
        [Inject]
        public ITutorialController TutorialController { get; set; }

        protected override void OnActivate ()
        {
            base.OnActivate ();
            TutorialController.Pause();
        }

        protected override void OnDeactivate ()
        {
            base.OnDeactivate ();
            TutorialController.Resume();
        }
    }
}
