/*
 * Holds the serialized references for the guild screen: its three panels, the tab grid and tab
 * buttons, their notification badges, and the manager and non-manager tab lists that
 * GuildMemberMediator switches by permission.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.guild.member.manage;
using Assets.scripts.mastermind.hol.guild.member.members;
using Assets.scripts.mastermind.hol.guild.member.posts;
using Assets.scripts.mastermind.hol.notifications;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild.member
{
    public class GuildMemberView : View
    {
        [SerializeField]
        public GuildMemberMembersView MembersView;

        [SerializeField]
        public GuildManageView ManageView;

        [SerializeField]
        public GuildPostsView PostsView;

        [SerializeField]
        public UIGrid TabGrid;

        [SerializeField]
        public List<GameObject> ManagerTabs;
        [SerializeField]
        public List<GameObject> NonManagerTabs;

        [SerializeField]
        public UIButton MembersTabButton;

        [SerializeField]
        public UIButton PostsTabButton;

        [SerializeField]
        public UIButton PostsTabButtonEnd;

        [SerializeField]
        public UIButton ManageTabButton;

        [SerializeField]
        public InAppNotificationView MembersNotification;

        [SerializeField]
        public InAppNotificationView PostsNotification;

        [SerializeField]
        public InAppNotificationView PostsNotificationEnd;

        [SerializeField]
        public InAppNotificationView ManageNotification;

        /// <summary>
        /// Only has a listener while the screen is active, when the mediator forwards it to
        /// GetGuildInfoSignal.
        /// </summary>
        internal Signal OnTabClickedSignal = new Signal();

        /// <summary>
        /// Dispatches only when the toggle that fired is switching on. A tab change that turns one
        /// toggle off and another on therefore gives one dispatch. The null check covers calls made
        /// outside a toggle callback.
        /// </summary>
        public void OnTabClicked()
        {
            if (UIToggle.current != null && UIToggle.current.value)
            {
                OnTabClickedSignal.Dispatch();
            }
        }
    }

}
