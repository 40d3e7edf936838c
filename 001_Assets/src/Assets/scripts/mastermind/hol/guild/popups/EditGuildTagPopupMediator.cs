using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.gamedata.models.localization;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.net;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    public class EditGuildTagPopupMediator : Mediator
    {

        [Inject]
        public EditGuildTagPopupView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }


        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.EditButton.onClick, OnEditTapped);
        }


        public override void OnRemove()
        {
            EventDelegate.Remove(View.EditButton.onClick, OnEditTapped);
            base.OnRemove();
        }


        /// <summary>
        /// An empty tag, or one equal to the hint text, is not sent and the popup stays open. Otherwise the popup closes without
        /// waiting for the server reply.
        /// </summary>
        private void OnEditTapped() {
            if (!string.IsNullOrEmpty(View.GuildTagInput.value) && View.GuildTagInput.value != LocalizationModel.Instance.Get("EDIT_GUILD_TAG_INPUT")) {
                new GuildEditTagCommand(null, View.GuildTagInput.value).StartRequest();
                OnCloseTapped();
            }
        }


        private void OnCloseTapped() {
            PopupManager.DismissPopup<EditGuildTagPopupView>();
        }
    }
}
