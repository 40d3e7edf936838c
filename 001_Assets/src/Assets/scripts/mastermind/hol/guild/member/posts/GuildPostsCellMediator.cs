/*
 * Handles the two buttons on a guild wall post cell. One toggles the cell's delete button; the
 * delete button asks for confirmation before sending a delete request for that post. Listeners
 * added in OnRegister are removed in OnRemove.
 */
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.localization;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.guild.member.posts
{
    class GuildPostsCellMediator: Mediator
    {

        [Inject]
        public GuildPostsCellView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }


        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.EverywhereButton.onClick, OnEverywhereButtonClick);
            EventDelegate.Add(View.DeleteButton.onClick, OnDeleteButtonClick);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.EverywhereButton.onClick, OnEverywhereButtonClick);
            EventDelegate.Remove(View.DeleteButton.onClick, OnDeleteButtonClick);
        }


        private void OnDeleteButtonClick()
        {
            // The delete command runs only from the OK callback, and cancel sends nothing. The
            // post's UniqueId is read at the moment OK is pressed.
            ConfirmationPopupView confirmPopup = PopupManager.LoadPopup<ConfirmationPopupView>(Popups.Confirmation, false);
            confirmPopup.Populate(LocalizationModel.Instance.Get("GUILD_CONFIRM_DELETE_POST_MSG"),
                                  LocalizationModel.Instance.Get("OK_BUTTON"),
                                  delegate {
                new GuildDeleteWallMessageServerCommand(null, View.GuildWallPost.UniqueId).StartRequest();
            },
            LocalizationModel.Instance.Get("CANCEL_BUTTON"));
        }


        private void OnEverywhereButtonClick()
        {
            // Each click flips visibility, showing the delete button if hidden and hiding it if
            // shown.
            View.DeleteButton.gameObject.SetActive(!View.DeleteButton.gameObject.activeSelf);
        }
	}
}
