/*
 * Holds the confirmation popup's labels and buttons, and keeps the two callbacks that
 * ConfirmationPopupMediator runs after it dismisses the popup.
 */
using Assets.scripts.mastermind.UI;

namespace Assets.scripts.mastermind.hol.popups
{
    using UI;
    using UnityEngine;
	
    /// <summary>
    /// Stores the labels and callbacks for the confirmation popup; either callback may be null.
    /// </summary>
    public class ConfirmationPopupView : PopupView
    {
        [SerializeField]
        public UIButton ConfirmButton;
        [SerializeField]
        public UILabel ConfirmLabel;
        [SerializeField]
        public UIButton CancelButton;
        [SerializeField]
        public UILabel CancelLabel;
        [SerializeField]
        public UILabel MessageLabel;

        /// <summary>
        /// These are read when a button is clicked, not when Populate runs, so each Populate call
        /// replaces both callbacks left from an earlier use.
        /// </summary>
        internal EventDelegate.Callback OnConfirm;
        internal EventDelegate.Callback OnCancel;

        /// <summary>
        /// onCancel defaults to null, so the cancel button then only closes the popup.
        /// </summary>
        public void Populate(string message, string confirm, EventDelegate.Callback onConfirm, string cancel, EventDelegate.Callback onCancel = null)
        {
            ConfirmLabel.text = confirm;
            CancelLabel.text = cancel;
            MessageLabel.text = message;
            OnConfirm = onConfirm;
            OnCancel = onCancel;
        }
    }
}
