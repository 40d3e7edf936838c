/*
 * Turns a close request, from the optional close button or from Close(), into one path: the
 * CloseTapped signal fires, then PopupManager dismisses the popup keyed by its runtime type.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.main;
using mastermind.core.util;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.UI {
    public class PopupView : View, IPopupView
    {
        [SerializeField]
        public UIButton CloseButton;

        internal Signal CloseTapped = new Signal();

        /// <summary>
        /// True only while a close button is assigned and active in the hierarchy; Close() itself
        /// works either way.
        /// </summary>
        public virtual bool CanDismiss
        {
            get
            {
                return CloseButton != null && CloseButton.gameObject.activeInHierarchy;
            }
        }

        public virtual void Close()
        {
            OnCloseTapped();
        }
        protected virtual void OnEnable()
        {
            //Add support for the close button
            if(CloseButton != null)
            {
                EventDelegate.Add(CloseButton.onClick, OnCloseTapped);
            }
        }

        /// <summary>
        /// Mirrors OnEnable so that re-enabling the popup never stacks a second click handler.
        /// </summary>
        protected virtual void OnDisable()
        {
            if (CloseButton != null)
            {
                EventDelegate.Remove(CloseButton.onClick, OnCloseTapped);
            }
        }

        protected virtual void OnCloseTapped()
        {
            CloseTapped.Dispatch();
            // GetType() gives the concrete subclass, so each derived popup is dismissed under its
            // own type.
            PopupManager.Instance.DismissPopup(GetType());
        }
    }
}
