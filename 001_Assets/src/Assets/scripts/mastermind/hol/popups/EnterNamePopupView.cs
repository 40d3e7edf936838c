/*
 * Name-entry popup view that holds the input, button and header, and stores the completion and
 * close callbacks used by its mediator and close button.
 */
using System;

namespace Assets.scripts.mastermind.hol.popups
{
    using scripts.mastermind.UI;
    using UnityEngine;

    public class EnterNamePopupView : PopupView
    {
        [SerializeField]
        public UIInput InputField;
        [SerializeField]
        public UIButton OkayButton;
        [SerializeField]
        public UILabel HeaderLabel;

        internal Action<bool> OnComplete;
        internal Action OnClose;

        public void Populate(string name, string header = null, Action<bool> onComplete = null, Action onClose = null)
        {
            InputField.value = name;
            // A null header keeps the existing text; both callbacks are always replaced, so
            // passing null clears them.
            if(header != null) HeaderLabel.text = header;
            OnComplete  = onComplete;
            OnClose = onClose;
        }

        protected override void OnCloseTapped()
        {
            if (OnClose != null) OnClose();
            base.OnCloseTapped();
        }
    }
}
