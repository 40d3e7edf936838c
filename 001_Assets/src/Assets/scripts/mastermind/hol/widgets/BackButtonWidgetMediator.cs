/*
 * Keeps a stack of screens announced through BackButtonNavSignal. On the on-screen back button or
 * NavigateBackSignal it returns to the previous screen by running that entry's Action. Before
 * going back it checks, in order, for a running tutorial, input blocked by the popup manager, an
 * open popup to close, a history shorter than two entries, and a hidden widget, and any one of
 * these stops the navigation. With too little history it offers to quit the app instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.tutorial;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.main;
using mastermind.hol.popups;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.widgets
{
    /// <summary>
    /// A named back-navigation entry whose Action is what going back to it does; an entry with a
    /// null Action clears the whole history.
    /// </summary>
    public class BackButtonNav
    {
        public string Name { get; set; }
        public Action Action { get; set; }

        public override string ToString()
        {
            return string.Format("BackButtonNav {{Name: {0}}}", Name);
        }
    }

    public class BackButtonWidgetMediator : Mediator
    {
        [Inject]
        public BackButtonWidget View { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public NavigateBackSignal NavigateBackSignal { get; set; }

        [Inject]
        public ITutorialController TutorialController { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        /// <summary>
        /// The top entry is the current screen, and names are unique within the stack.
        /// </summary>
        private Stack<BackButtonNav> _history = new Stack<BackButtonNav>();

        public override void OnRegister()
        {
            base.OnRegister();

            BackButtonNavSignal.AddListener(OnBackButtonNav);
            NavigateBackSignal.AddListener(OnBackTapped);
            EventDelegate.Add(View.Button.onClick, OnBackTapped);
        }

        public override void OnRemove()
        {
            BackButtonNavSignal.RemoveListener(OnBackButtonNav);
            NavigateBackSignal.RemoveListener(OnBackTapped);
            EventDelegate.Remove(View.Button.onClick, OnBackTapped);
            base.OnRemove();
        }

        private void OnBackTapped()
        {
            if (CanNavigateBackwards())
            {
                // The current screen is discarded, then the entry below it is removed and its
                // Action run.
                _history.Pop();
                _history.Pop().Action();
            }
        }

        private bool CanNavigateBackwards()
        {
            if (TutorialController.HasActiveTutorial)
            {
                Logger.Log("Can't navigate back since active tutorial");
                return false;
            }

            if (!PopupManager.InputEnabled)
            {
                Logger.Log("Can't navigate back since input disabled by popup manager");
                return false;
            }

            // A popup that closes uses up the back press.
            if (PopupManager.TryCloseLastPopup())
            {
                Logger.Log("Can't navigate back since popups are open");
                return false;
            }

            if (_history.Count < 2)
            {
                Logger.Log("Can't navigate back since no history");
                ShowAppQuit();
                return false;
            }

            // When the widget is hidden during a battle, the press pauses the battle and opens the
            // pause popup instead.
            if (!gameObject.activeInHierarchy)
            {
                Logger.Log("Can't navigate back since nav not active in hierarchy");

                if (BattleProxy.Instance.IsBattleActive)
                {
                    // Declared before it is assigned so the lambda can remove itself; on the next
                    // popup dismissal it unregisters and resumes the battle.
                    Action dismissCallback = null;
                    dismissCallback = () =>
                    {
                        PopupManager.RemoveDismissCallback(dismissCallback);
                        BattleProxy.Instance.UnpauseBattle();
                    };
                    PopupManager.AddDismissCallback(dismissCallback);
                    BattleProxy.Instance.PauseBattle();
                    PopupManager.LoadPopup(Popups.PauseDungeon);
                }
                return false;
            }

            return true;
        }

        private void ShowAppQuit()
        {
            ConfirmationPopupView confirmationPopupView =
                PopupManager.LoadPopup<ConfirmationPopupView>(Popups.Confirmation);
            // OK runs Application.Quit.
            confirmationPopupView.Populate(
                LocalizationModel.Instance.Get("APP_QUIT_PROMPT"),
                LocalizationModel.Instance.Get("OK_BUTTON"),
                Application.Quit,
                LocalizationModel.Instance.Get("CANCEL_BUTTON")
                );
        }

        private void OnBackButtonNav(BackButtonNav backButtonNav)
        {
            if (backButtonNav.Action == null)
            {
                _history.Clear();
            }
            else if (_history.All(x => x.Name != backButtonNav.Name))
            {
                _history.Push(backButtonNav);
            }
        }
    }
}
