/*
 * Checks the guild creation form when the create button is pressed. It then either closes the
 * popup and dispatches CreateGuildSignal with the name and auto-join choice, or shows an error
 * popup.
 */
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.gamedata.models.localization;
using Assets.scripts.mastermind.hol.popups;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    public class GuildCreatePopupMediator: Mediator
    {
        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public GuildCreatePopupView View { get; set; }

        [Inject]
        public CreateGuildSignal CreateGuildSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.CreateButton.onClick, OnCreateClicked);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.CreateButton.onClick, OnCreateClicked);
            base.OnRemove();
        }

        private void OnCreateClicked() {
            // Names need at least 3 characters. For example, "Ab" fails and shows the
            // GUILD_NAME_TOO_SHORT error while this popup stays open, and null input fails the
            // same way.
            if (View.NameInputField.value != null && View.NameInputField.value.Length >= 3) {
                // The popup is dismissed before the signal goes out.
                PopupManager.DismissPopup<GuildCreatePopupView>();
                CreateGuildSignal.Dispatch(new CreateGuildParams(View.NameInputField.value, View.AutoJoinToggle.value));
            }
            else {
                ErrorPopupView errorPopup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error, false);
                errorPopup.Populate(null, null, "GUILD_NAME_TOO_SHORT", true);
            }
        }
    }
}
