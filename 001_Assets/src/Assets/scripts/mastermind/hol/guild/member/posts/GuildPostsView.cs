/*
 * Scroll list of guild wall posts. While enabled, it follows RemoteDataModel's GuildWallChanged
 * event and fills itself once at enable time; disabling unsubscribes it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.notifications;

namespace Assets.scripts.mastermind.hol.guild.member.posts
{
    public class GuildPostsView: GenericScrollView<GuildPostsCellView, GuildWallPost>
    {
        [SerializeField]
        public UIInput PostInput;
        [SerializeField]
        public UIButton PostButton;

        protected override void OnEnable()
        {
            base.OnEnable();
            RemoteDataModel.Instance.GuildWallChanged += OnGuildWallChanged;
            OnGuildWallChanged();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RemoteDataModel.Instance.GuildWallChanged -= OnGuildWallChanged;
        }

        /// <summary>
        /// With a wall loaded, it lists the wall's posts and marks guild post notifications as
        /// seen. With no wall, it shows an empty list and leaves notifications untouched.
        /// </summary>
        private void OnGuildWallChanged(object sender = null, PropertyChangedEventArgs e = null) {
            if (RemoteDataModel.Instance.GuildWall != null) {
                Populate(RemoteDataModel.Instance.GuildWall.WallPosts);
				((IInAppNotificationSeeable)InAppNotificationManager.GuildPosts).MarkAsSeen();
            }
            else {
                Populate(new List<GuildWallPost>());
            }
        }

        /// <summary>
        /// Only scrolls back to the start; post content is refreshed through the wall change event
        /// instead.
        /// </summary>
        public void OnGuildMemberViewActivated() {
            ResetPosition();
        }
    }
}
