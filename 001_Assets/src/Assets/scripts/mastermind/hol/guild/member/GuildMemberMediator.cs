/*
 * Runs the guild screen for a player who is in a guild. On register it wires the view's buttons,
 * text inputs and tab buttons to handlers, listens to four injected signals and binds the tab
 * badges to their in-app notification sources; OnRemove undoes each of those steps. The activate
 * and deactivate signals add and remove a second set of wiring: the auto-join toggle, the
 * tab-click refresh and the model's GuildChanged event. That wiring only runs while the screen is
 * shown. Most user actions start server commands with a null first argument, while selections and
 * the leave confirmation open popups through PopupManager.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.guild.popups;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.notifications;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.guild.member
{
    public class GuildMemberMediator : Mediator
    {
        [Inject]
        public GuildMemberView View { get; set; }

        [Inject]
        public GuildMemberSelectedSignal GuildMemberSelectedSignal { get; set; }

        [Inject]
        public GuildRequestSelectedSignal GuildRequestSelectedSignal { get; set; }

        [Inject]
        public GetGuildInfoSignal GetGuildInfoSignal { get; set; }

        [Inject]
        public ActivateGuildMemberViewSignal ActivateGuildMemberViewSignal { get; set; }

        [Inject]
        public DeactivateGuildMemberViewSignal DeactivateGuildMemberViewSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        /// <summary>
        /// Called by the framework once the injected properties are set. Every registration here
        /// has a matching removal in OnRemove, so any handler added here needs its removal added
        /// there too, or it stays attached to the view's event lists.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.MembersView.LeaveGuildButton.onClick, OnLeaveGuild);
            EventDelegate.Add(View.MembersView.MotdInput.onSubmit, OnMotdSubmit);
            EventDelegate.Add(View.MembersView.MotdLabelButton.onClick, OnMotdClick);

            EventDelegate.Add(View.ManageView.DenyAllButton.onClick, OnDenyAllClick);
            EventDelegate.Add(View.ManageView.EditGuildTagButton.onClick, OnEditGuildTagClick);
            EventDelegate.Add(View.ManageView.RecruitmentMsgButton.onClick, OnRecruitmentMsgClick);
            EventDelegate.Add(View.ManageView.RecruitmentMsgInput.onSubmit, OnRecruitmentMsgSubmit);

            EventDelegate.Add(View.MembersTabButton.onClick, OnMembersClicked);
            EventDelegate.Add(View.ManageTabButton.onClick, OnManageClicked);
            EventDelegate.Add(View.PostsTabButton.onClick, OnPostsClicked);
            // Both posts tab buttons share one handler, so either one clears the same posts
            // notification.
            EventDelegate.Add(View.PostsTabButtonEnd.onClick, OnPostsClicked);

            GuildMemberSelectedSignal.AddListener(OnGuildMemberSelected);
            GuildRequestSelectedSignal.AddListener(OnGuildRequesterSelected);
            ActivateGuildMemberViewSignal.AddListener(OnGuildMemberViewActivated);
            DeactivateGuildMemberViewSignal.AddListener(OnGuildMemberViewDeactivated);

            // Each badge is bound to one notification source. The two posts badges share
            // GuildPosts, so they show and clear together.
            View.MembersNotification.RegisterInAppNotification(InAppNotificationManager.GuildNewMembers);
            View.PostsNotification.RegisterInAppNotification(InAppNotificationManager.GuildPosts);
            View.PostsNotificationEnd.RegisterInAppNotification(InAppNotificationManager.GuildPosts);
            View.ManageNotification.RegisterInAppNotification(InAppNotificationManager.GuildManage);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.MembersView.LeaveGuildButton.onClick, OnLeaveGuild);
            EventDelegate.Remove(View.MembersView.MotdInput.onSubmit, OnMotdSubmit);
            EventDelegate.Remove(View.MembersView.MotdLabelButton.onClick, OnMotdClick);

            EventDelegate.Remove(View.ManageView.DenyAllButton.onClick, OnDenyAllClick);
            EventDelegate.Remove(View.ManageView.EditGuildTagButton.onClick, OnEditGuildTagClick);
            EventDelegate.Remove(View.ManageView.RecruitmentMsgButton.onClick, OnRecruitmentMsgClick);
            EventDelegate.Remove(View.ManageView.RecruitmentMsgInput.onSubmit, OnRecruitmentMsgSubmit);

            EventDelegate.Remove(View.MembersTabButton.onClick, OnMembersClicked);
            EventDelegate.Remove(View.ManageTabButton.onClick, OnManageClicked);
            EventDelegate.Remove(View.PostsTabButton.onClick, OnPostsClicked);
            EventDelegate.Remove(View.PostsTabButtonEnd.onClick, OnPostsClicked);

            GuildMemberSelectedSignal.RemoveListener(OnGuildMemberSelected);
            GuildRequestSelectedSignal.RemoveListener(OnGuildRequesterSelected);
            ActivateGuildMemberViewSignal.RemoveListener(OnGuildMemberViewActivated);
            DeactivateGuildMemberViewSignal.RemoveListener(OnGuildMemberViewDeactivated);

            View.MembersNotification.UnRegisterInAppNotification();
            View.PostsNotification.UnRegisterInAppNotification();
            View.PostsNotificationEnd.UnRegisterInAppNotification();
            View.ManageNotification.UnRegisterInAppNotification();

            // The base call comes last, after every view reference above has been used to detach.
            base.OnRemove();
        }

        /// <summary>
        /// Runs when the screen is shown and is paired with OnGuildMemberViewDeactivated, so each
        /// activation must be matched by one deactivation. Two activations in a row would add
        /// OnGuildChanged to the event twice, and it would then run twice per change.
        /// </summary>
        private void OnGuildMemberViewActivated()
        {
            EventDelegate.Add(View.ManageView.AutoJoinToggle.onChange, OnAutoJoinChange);

            // Each tab click that switches a toggle on (see GuildMemberView.OnTabClicked) asks for
            // fresh guild info through GetGuildInfoSignal.
            View.OnTabClickedSignal.AddListener(GetGuildInfoSignal.Dispatch);

            View.MembersView.OnGuildMemberViewActivated();
            View.ManageView.OnGuildMemberViewActivated();
            View.PostsView.OnGuildMemberViewActivated();
            RemoteDataModel.Instance.GuildChanged += OnGuildChanged;

            // Called directly with default arguments so the tabs match the current guild at once,
            // instead of waiting for the next change event.
            OnGuildChanged();
        }

        private void OnGuildMemberViewDeactivated()
        {
            EventDelegate.Remove(View.ManageView.AutoJoinToggle.onChange, OnAutoJoinChange);

            View.OnTabClickedSignal.RemoveListener(GetGuildInfoSignal.Dispatch);

            View.MembersView.OnGuildMemberViewDeactivated();
            View.ManageView.OnGuildMemberViewDeactivated();
            RemoteDataModel.Instance.GuildChanged -= OnGuildChanged;
        }

        /// <summary>
        /// Opening a tab marks its notification source as seen, which clears the matching badge
        /// bound in OnRegister.
        /// </summary>
        private void OnMembersClicked()
        {
            ((IInAppNotificationSeeable) InAppNotificationManager.GuildNewMembers).MarkAsSeen();
        }

        private void OnPostsClicked()
        {
            ((IInAppNotificationSeeable)InAppNotificationManager.GuildPosts).MarkAsSeen();
        }

        private void OnManageClicked()
        {
            ((IInAppNotificationSeeable)InAppNotificationManager.GuildManage).MarkAsSeen();
        }

        /// <summary>
        /// Chooses between manager and non-manager tabs by the current member's accept_join_request
        /// permission. Example: a member without it sees only NonManagerTabs, and the manage panel
        /// is hidden even if it was open. While the guild or the member info is null nothing
        /// changes and the tabs stay as they were. The default arguments let it serve both as the
        /// GuildChanged handler and as a direct call.
        /// </summary>
        private void OnGuildChanged(object sender = null , PropertyChangedEventArgs e = null)
        {
            var guild = RemoteDataModel.Instance.Guild;
            if (guild != null)
            {
                var member = RemoteDataModel.Instance.GetGuildMemberInfo();
                if (member != null)
                { 
                    bool acceptsJoinRequests = member.HasPermission("accept_join_request");

                    View.ManagerTabs.ForEach(x => x.SetActive(acceptsJoinRequests));
                    View.NonManagerTabs.ForEach(x => x.SetActive(!acceptsJoinRequests));
                    if (!acceptsJoinRequests)
                    {
                        // The panel itself is hidden as well as its tab, so a manage panel that
                        // was left open is not shown without a tab to reach it.
                        View.ManageView.gameObject.SetActive(false);
                    }
                    // The grid is laid out again because tabs were just switched on or off.
                    View.TabGrid.Reposition();
                }
            }
        }

        /// <summary>
        /// Sends a request only when the toggle differs from the model's Autojoin.
        /// GuildManageView.Populate copies Autojoin into the toggle; if that assignment raises
        /// onChange, the values already match and no request goes out.
        /// </summary>
        private void OnAutoJoinChange()
        {
            if (RemoteDataModel.Instance.Guild != null
                && View.ManageView.AutoJoinToggle.value != RemoteDataModel.Instance.Guild.Autojoin)
            {
                new GuildChangeAutojoinSettingServerCommand(null, View.ManageView.AutoJoinToggle.value).StartRequest();
            }
        }

        /// <summary>
        /// Rejects every pending join request in one server call, with no confirmation step.
        /// </summary>
        private void OnDenyAllClick()
        {
            new GuildRejectAllJoinServerCommand(null).StartRequest();
        }

        /// <summary>
        /// Only opens a confirmation. The leave request is sent from OnConfirmLeaveGuild when OK is
        /// chosen, and no callback is passed for the cancel button.
        /// </summary>
        private void OnLeaveGuild()
        {
            var confirmationView = PopupManager.LoadPopup<ConfirmationPopupView>(Popups.Confirmation);
            confirmationView.Populate(LocalizationModel.Instance.Get("GUILD_CONFIRM_LEAVE_MSG"),
                LocalizationModel.Instance.Get("OK_BUTTON"), OnConfirmLeaveGuild,
                LocalizationModel.Instance.Get("CANCEL_BUTTON"));
        }

        private void OnConfirmLeaveGuild()
        {
            new GuildLeaveServerCommand(null).StartRequest();
        }

        /// <summary>
        /// This handler and OnGuildRequesterSelected open the same popup, filled from a member or
        /// from a join requester.
        /// </summary>
        private void OnGuildMemberSelected(GuildMember member)
        {
            var playerInfoPopup = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
            playerInfoPopup.Populate(member);
        }

        private void OnGuildRequesterSelected(GuildJoinRequester requester)
        {
            var playerInfoPopup = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
            playerInfoPopup.Populate(requester);
        }

        /// <summary>
        /// Swaps the message-of-the-day label for its input so the text can be edited; OnMotdSubmit
        /// swaps them back.
        /// </summary>
        private void OnMotdClick()
        {
            View.MembersView.MotdLabel.gameObject.SetActive(false);
            View.MembersView.MotdInput.gameObject.SetActive(true);
        }

        private void OnMotdSubmit()
        {
            // The label is set from the input right away, not from a server reply, so it shows the
            // new text before the request returns.
            new GuildEditMotdServerCommand(null, View.MembersView.MotdInput.value).StartRequest();
            View.MembersView.MotdLabel.text = View.MembersView.MotdInput.value;

            View.MembersView.MotdLabel.gameObject.SetActive(true);
            View.MembersView.MotdInput.gameObject.SetActive(false);
        }

        private void OnEditGuildTagClick()
        {
            // Falls back to an empty tag when there is no guild.
            var guildTag = RemoteDataModel.Instance.Guild != null ? RemoteDataModel.Instance.Guild.GuildTag : string.Empty;
            PopupManager.LoadPopup<EditGuildTagPopupView>(Popups.EditGuildTagPopupView).Populate(guildTag);
        }

        /// <summary>
        /// Same label-to-input swap as OnMotdClick, for the recruitment message.
        /// </summary>
        private void OnRecruitmentMsgClick()
        {
            View.ManageView.RecruitmentMsgLabel.gameObject.SetActive(false);
            View.ManageView.RecruitmentMsgInput.gameObject.SetActive(true);
        }

        /// <summary>
        /// Mirrors OnMotdSubmit: it sends the edit, shows the new text locally at once and returns
        /// to label mode.
        /// </summary>
        private void OnRecruitmentMsgSubmit()
        {
            new GuildEditRecruitmentMsgCommand(null, View.ManageView.RecruitmentMsgInput.value).StartRequest();
            View.ManageView.RecruitmentMsgLabel.text = View.ManageView.RecruitmentMsgInput.value;

            View.ManageView.RecruitmentMsgLabel.gameObject.SetActive(true);
            View.ManageView.RecruitmentMsgInput.gameObject.SetActive(false);
        }
    }
}
