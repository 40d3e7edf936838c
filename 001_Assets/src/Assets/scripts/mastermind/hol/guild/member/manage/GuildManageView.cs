/*
 * Draws the manage panel from RemoteDataModel: the auto-join setting, the guild tag, the
 * recruitment message and a table with one row per pending join request. While active it listens
 * to the model's GuildChanged event and rebuilds everything on each change. GuildMemberMediator
 * calls OnGuildMemberViewActivated and OnGuildMemberViewDeactivated to attach and detach that
 * listener. Editing controls are shown or enabled only for members with the change-guild-settings
 * permission; the mediator sends the edits themselves.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild.member.manage
{
    using models = global::mastermind.hol.gamedata.models;
    public class GuildManageView : MonoBehaviour
    {
        [SerializeField]
        public UIToggle AutoJoinToggle;

        [SerializeField]
        public UILabel AutoJoinLabel;
    
        [SerializeField]
        public UIButton DenyAllButton;

        [SerializeField]
        public UIButton EditGuildTagButton;

        [SerializeField]
        public UILabel GuildTagLabel;

        [SerializeField]
        public UILabel RecruitmentMsgLabel;

        [SerializeField]
        public UIInput RecruitmentMsgInput;

        [SerializeField]
        public UIButton RecruitmentMsgButton;

        [SerializeField]
        public UITable RequestsTable;

        [SerializeField]
        public GameObject GuildRequesterView;

        [SerializeField] 
        public UIScrollView MainScrollView;

        [SerializeField]
        public GameObject RequestsContainer;

        /// <summary>
        /// Requires non-null current member info, since HasPermission is called on it directly. The
        /// toggle gets its value even when it is hidden, so it stays in step with the model.
        /// </summary>
        private void Populate(models.guild.Guild playerGuild)
        { 
            var member = models.RemoteDataModel.Instance.GetGuildMemberInfo();
            var canChangeAutoJoin = member.HasPermission(models.guild.Guild.GuildPermissionChangeGuildSettings);
            AutoJoinToggle.value = playerGuild.Autojoin;
            AutoJoinToggle.gameObject.SetActive(canChangeAutoJoin);
            // Example: with the permission, the label shows the neutral GUILD_AUTO_JOIN key next
            // to the toggle. Without it, the toggle is hidden and the label alone reports
            // GUILD_AUTO_JOIN_ON or GUILD_AUTO_JOIN_OFF from Autojoin.
            var autoJoinLabel = canChangeAutoJoin ? "GUILD_AUTO_JOIN"
                : playerGuild.Autojoin ? "GUILD_AUTO_JOIN_ON" : "GUILD_AUTO_JOIN_OFF";

            AutoJoinLabel.SetKey(autoJoinLabel);

            GuildTagLabel.text = playerGuild.GuildTag;
            EditGuildTagButton.gameObject.SetActive(member.HasPermission(models.guild.Guild.GuildPermissionChangeGuildSettings));
            var canChangeRecruitementMsg = member.HasPermission(models.guild.Guild.GuildPermissionChangeGuildSettings);
            RecruitmentMsgButton.isEnabled = canChangeRecruitementMsg;
            // Null becomes empty, so the input never holds null.
            RecruitmentMsgInput.value = string.IsNullOrEmpty(playerGuild.RecruitmentMsg) ? string.Empty : playerGuild.RecruitmentMsg;

            var recruitementMessage = playerGuild.RecruitmentMsg;
            var labelStyle = MMLabelStyle.KeyLabel;
            // An empty message shows a click hint only to members who can edit it, and nothing to
            // others. It uses the description style so it looks different from a real message.
            if (string.IsNullOrEmpty(recruitementMessage))
            {
                recruitementMessage = canChangeRecruitementMsg ? models.localization.LocalizationModel.Instance.Get("GUILD_RECRUITMENT_MSG_CLICK") : string.Empty;
                labelStyle = MMLabelStyle.DescriptionLabel;
            }

            RecruitmentMsgLabel.GetComponent<MMStyledComponent>().LabelStyle = labelStyle;
            RecruitmentMsgLabel.text = recruitementMessage;

            // The container and the deny-all button both require at least one pending request.
            RequestsContainer.SetActive(playerGuild.JoinRequests.Count > 0);
            DenyAllButton.isEnabled = playerGuild.JoinRequests.Count > 0;
            Populate(playerGuild.JoinRequests);
        }

        /// <summary>
        /// Puts the recruitment editor back into label mode, so an edit left open when the screen
        /// was hidden does not come back.
        /// </summary>
        public void OnGuildMemberViewActivated()
        {
            RecruitmentMsgLabel.gameObject.SetActive(true);
            RecruitmentMsgInput.gameObject.SetActive(false);
            
            models.RemoteDataModel.Instance.GuildChanged += OnGuildChanged;
            OnGuildChanged();
            MainScrollView.ResetPosition();
        }

        public void OnGuildMemberViewDeactivated()
        {
            models.RemoteDataModel.Instance.GuildChanged -= OnGuildChanged;
            // The scroll position is reset both on entering and on leaving.
            MainScrollView.ResetPosition();
        }

        private void OnGuildChanged(object sender = null, PropertyChangedEventArgs e = null)
        {
            if (models.RemoteDataModel.Instance.Guild != null)
            {
                Populate(models.RemoteDataModel.Instance.Guild);
            }
        }

        /// <summary>
        /// Rebuilds the rows from scratch on each change. Old children are cleared, then one row
        /// per requester is created from the GuildRequesterView prefab with a 1-based index, so the
        /// first requester shows "1.". Each row is widened to the container's width before the
        /// table lays them out; an empty list leaves the table empty.
        /// </summary>
        private void Populate(List<models.guild.GuildJoinRequester> requests)
        {
            WidgetUtil.ClearChildren(RequestsTable.gameObject);

            var index = 1;
            foreach (var guildRequester in requests)
            {
                var guildRequesterView = NGUITools.AddChild(RequestsTable.gameObject, GuildRequesterView);
                var cellView = guildRequesterView.GetComponent<GuildRequesterCellView>();
                cellView.Populate(index++, guildRequester);
                guildRequesterView.GetComponent<UIWidget>().width = RequestsContainer.GetComponent<UIWidget>().width;
            }
            RequestsTable.Reposition();
        }

        /// <summary>
        /// Lays the rows out again whenever the panel is enabled, for example when it is shown
        /// after being filled while hidden.
        /// </summary>
        protected void OnEnable()
        {
            RequestsTable.Reposition();
        }
    }
}
