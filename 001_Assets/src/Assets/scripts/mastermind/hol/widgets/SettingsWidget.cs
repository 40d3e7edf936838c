/*
 * A plain MonoBehaviour, with no mediator, that opens the settings popup through the PopupManager
 * singleton when its button is tapped.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.widgets
{
    public class SettingsWidget : MonoBehaviour
    {
        [SerializeField]
        public UIButton Button;

        protected void OnEnable()
        {
            // Subscribing in OnEnable and unsubscribing in OnDisable means only active widgets
            // react to taps.
            EventDelegate.Add(Button.onClick, OnSettingsTapped);
        }

        protected void OnDisable()
        {
            EventDelegate.Remove(Button.onClick, OnSettingsTapped);
        }

        private void OnSettingsTapped()
        {
            PopupManager.Instance.LoadPopup(Popups.SettingsPopupView);
        }
    }
}
