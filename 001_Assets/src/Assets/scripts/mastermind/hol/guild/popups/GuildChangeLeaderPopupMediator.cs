/*
 * Handles the leader change confirmation popup. Cancel only closes it; confirm closes it and then
 * sends a leader change request for the member the view holds.
 */
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    public class GuildChangeLeaderPopupMediator : Mediator
    {
        [Inject]
        public GuildChangeLeaderPopupView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            // Both listeners added here are removed in OnRemove.
            EventDelegate.Add(View.CancelButton.onClick, OnClose);
            EventDelegate.Add(View.ConfirmButton.onClick, OnConfirmChangeLeader);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.CancelButton.onClick, OnClose);
            EventDelegate.Remove(View.ConfirmButton.onClick, OnConfirmChangeLeader);
        }

        private void OnConfirmChangeLeader()
        {
            // The popup is dismissed before the request starts, so it closes without waiting for
            // the server reply.
            OnClose();
            GuildChangeLeaderServerCommand changeLeaderCommand = new GuildChangeLeaderServerCommand(null, View.GuildMember.MemberId);
            changeLeaderCommand.StartRequest();
        }

        private void OnClose()
        {
            PopupManager.DismissPopup<GuildChangeLeaderPopupView>();
        }
    }
}
