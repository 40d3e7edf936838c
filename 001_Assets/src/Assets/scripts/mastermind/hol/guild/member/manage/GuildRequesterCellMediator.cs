/*
 * Handles one join-request row. Approve and deny each send a server command with the requester's
 * id. Preview dispatches GuildRequestSelectedSignal, which GuildMemberMediator answers with a
 * player info popup.
 */
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.notifications;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.guild.member.manage
{
    class GuildRequesterCellMediator : Mediator
    {
        [Inject]
        public GuildRequesterCellView View { get; set; }

        [Inject]
        public GuildRequestSelectedSignal GuildRequestSelectedSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.ApproveButton.onClick, OnApprove);
            EventDelegate.Add(View.DenyButton.onClick, OnDeny);
            EventDelegate.Add(View.PreviewButton.onClick, OnPreview);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.ApproveButton.onClick, OnApprove);
            EventDelegate.Remove(View.DenyButton.onClick, OnDeny);
            EventDelegate.Remove(View.PreviewButton.onClick, OnPreview);
        }

        /// <summary>
        /// Relies on View.GuildRequester having been set by the cell's Populate before any click.
        /// </summary>
        private void OnApprove()
        {
            ClearNew();
            new GuildAcceptJoinServerCommand(null, View.GuildRequester.RequesterId).StartRequest();
        }

        private void OnDeny()
        {
            ClearNew();
            new GuildRejectJoinServerCommand(null, View.GuildRequester.RequesterId).StartRequest();
        }

        private void OnPreview()
        {
            ClearNew();
            GuildRequestSelectedSignal.Dispatch(View.GuildRequester);
        }

        /// <summary>
        /// Runs before every action. The call takes no requester, so it marks the GuildManage
        /// source as seen as a whole, not just this row's entry.
        /// </summary>
        private void ClearNew()
        {
            View.NewLabel.gameObject.SetActive(false);
            ((IInAppNotificationSeeable)InAppNotificationManager.GuildManage).MarkAsSeen();
        }
    }
}
