/*
 * Strange IoC command that runs the injected action only once the player has a name. If the remote
 * player record shows the name was never updated, it opens the name-entry popup and waits.
 * Otherwise it calls the action with true. Closing the popup shows an error and calls the action
 * with false.
 */
using System;
using strange.extensions.command.impl;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.popups;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.localization;

namespace Assets.scripts.mastermind.hol.popups.commands
{
    public class CheckPlayerNameAndExecuteCommand : Command
    {
        [Inject]
        public BaseContextAction Action { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void Execute ()
        {
            // A zero timestamp is read as "name never set".
            if (RemoteDataModel.Instance.Player.PlayerNameLastUpdated == 0)
            {
                EnterNamePopupView popup = PopupManager.LoadPopup<EnterNamePopupView>(Popups.EnterNamePopupView);
                popup.Populate (string.Empty, LocalizationModel.Instance.Get("ENTER_PLAYER_NAME_FIRST"), OnComplete, OnClose);
            }
            else
            {
                Action(true);
            }
        }

        private void OnClose ()
        {
            ErrorPopupView view = PopupManager.LoadPopup<ErrorPopupView> (Popups.Error);
            view.Populate (null, null, "PLAYER_NAME_REQUIRED", true);
            Action(false);
        }

        /// <summary>
        /// The success flag is ignored. Execute reads the stored timestamp again, so if it is still
        /// zero the popup opens again.
        /// </summary>
        private void OnComplete (bool success)
        {
            Execute ();
        }
    }
}
