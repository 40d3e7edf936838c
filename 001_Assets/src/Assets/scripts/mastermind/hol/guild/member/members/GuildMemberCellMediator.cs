/*
 * Turns a click on a member row into GuildMemberSelectedSignal, after hiding the row's new marker
 * and marking GuildNewMembers as seen.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.notifications;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.guild.member.members
{
    class GuildMemberCellMediator : Mediator
    {
        [Inject] public GuildMemberCellView View { get; set; }

        [Inject] public GuildMemberSelectedSignal GuildMemberSelectedSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.Button.onClick, OnMemberSelected);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.Button.onClick, OnMemberSelected);
        }

        /// <summary>
        /// The marker is hidden at once rather than faded, unlike the fade-out in
        /// GuildMemberCellView.
        /// </summary>
        private void OnMemberSelected()
        {
            View.NewLabel.SetActive(false);
            ((IInAppNotificationSeeable)InAppNotificationManager.GuildNewMembers).MarkAsSeen();
            GuildMemberSelectedSignal.Dispatch(View.GuildMember);
        }
    }
}
