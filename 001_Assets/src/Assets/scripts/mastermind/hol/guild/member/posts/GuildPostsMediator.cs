/*
 * Posts a message to the guild wall from the button or by submitting the input. The post is added
 * locally at the top of the wall and shown at once, then sent to the server.
 */
using strange.extensions.mediation.impl;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.net;

namespace Assets.scripts.mastermind.hol.guild.member.posts
{
    class GuildPostsMediator: Mediator
    {

        [Inject]
        public GuildPostsView View { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.PostButton.onClick, OnPostMessage);
            EventDelegate.Add(View.PostInput.onSubmit, OnPostMessage);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.PostButton.onClick, OnPostMessage);
            EventDelegate.Remove(View.PostInput.onSubmit, OnPostMessage);
        }

        private void OnPostMessage()
        {
            // Empty input is ignored.
            if (!string.IsNullOrEmpty(View.PostInput.value)) {

                // Creates the wall and its post list if either is missing, so the local post
                // always has a list to go into.
                if (RemoteDataModel.Instance.GuildWall == null) {
                    RemoteDataModel.Instance.GuildWall = new GuildWall();
                }

                if (RemoteDataModel.Instance.GuildWall.WallPosts == null) {
                    RemoteDataModel.Instance.GuildWall.WallPosts = new List<GuildWallPost>();
                }

                RemoteDataModel.Instance.GuildWall.WallPosts.Insert(0, GuildWallPost.LocalPost(View.PostInput.value));
                View.Populate(RemoteDataModel.Instance.GuildWall.WallPosts);
                View.ResetPosition();
                // The request reads the input before the next line clears it; swapping the two
                // lines would send an empty message.
                new GuildPostWallMessageServerCommand(null, View.PostInput.value).StartRequest();
                View.PostInput.value = string.Empty;
            }
        }
	}
}
