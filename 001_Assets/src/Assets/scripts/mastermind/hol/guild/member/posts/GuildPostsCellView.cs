/*
 * Fills one guild wall post cell with the poster name, message, relative time and a new-post
 * marker. It resizes the cell to fit the message and decides whether the viewer sees the delete
 * button.
 */
using UnityEngine;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.util;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.notifications;

namespace Assets.scripts.mastermind.hol.guild.member.posts
{
    public class GuildPostsCellView: View, IGenericScrollViewCell
    {
        [SerializeField]
        public UILabel Name;
        [SerializeField]
        public UILabel Message;
        [SerializeField]
        public UILabel Time;
        [SerializeField]
        public UIButton DeleteButton;
        [SerializeField]
        public UIButton EverywhereButton;
		[SerializeField]
		public UILabel	NewLabel;

        private UIWidget _myWidget = null;

        internal GuildWallPost GuildWallPost;


        public void Populate<T>(int index, T item) where T : IHolModel
        {
            GuildWallPost = item as GuildWallPost;
            GuildMember myMemberInfo = RemoteDataModel.Instance.GetGuildMemberInfo();
			// The new marker needs the notification manager to report the post as new and the
			// poster id to differ from the viewer's MemberId.
			NewLabel.gameObject.SetActive(InAppNotificationManager.GuildPosts.IsNew(GuildWallPost) && myMemberInfo != null && GuildWallPost.PosterId != myMemberInfo.MemberId);

            Name.text = GuildWallPost.PosterName;

            // The cell grows or shrinks by the change in message height rather than being set
            // outright. For example, a message going from 40 to 70 high adds 30 to the cell.
            int oldHeight = Message.height;
            Message.text = GuildWallPost.Post;

            Time.text = DateTimeFormatter.TimeAgo(new MmDateTime(GuildWallPost.TimeCreated));

            if (_myWidget == null)
            {
                _myWidget = gameObject.GetComponent<UIWidget>();
            }

            _myWidget.height += (Message.height - oldHeight);
            EverywhereButton.enabled = false;

            bool postBelongsToPlayer = myMemberInfo != null && GuildWallPost.PosterId == myMemberInfo.Id;
            bool memberHasPerm = myMemberInfo != null && myMemberInfo.HasPermission("delete_wall_post");
            GuildMember postMemberInfo = RemoteDataModel.Instance.Guild.Members.Find(x => x.MemberId == GuildWallPost.PosterId);
            // True when the poster is not found among the guild's members, or when the viewer's
            // RankId is the same as or a lower number than the poster's.
            bool memberHasMoreThanPermissionsOfPoster = postMemberInfo == null || ( myMemberInfo != null && myMemberInfo.RankId <= postMemberInfo.RankId);
            // Shown when the poster id equals the viewer's Id, or when the viewer holds
            // delete_wall_post and passes the rank check above. It stays hidden when the viewer
            // has no member info.
            DeleteButton.gameObject.SetActive(postBelongsToPlayer || (memberHasPerm && memberHasMoreThanPermissionsOfPoster));
        }
    }
}
