/*
 * Popup view that turns a call to OnReloadTapped into a dispatch of ReloadTapped, which
 * GameUpdatedPopupMediator listens to.
 */
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups
{
    public class GameUpdatedPopupView : PopupView
    {
        internal strange.extensions.signal.impl.Signal ReloadTapped = new strange.extensions.signal.impl.Signal();

        public void OnReloadTapped()
        {
            ReloadTapped.Dispatch();
        }
    }
}
