/*
 * Guild details popup filled in two steps. Populate(guildName, guildId) shows only the name, hides
 * the details container and stores the id, which GuildInfoPopupMediator uses to fetch the summary.
 * Populate(GuildInfo) fills the leader, member, level, trophy and description labels and chooses
 * between the join and request buttons. It then shows the container and fades it in.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.guild;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups
{
    public class GuildInfoPopupView : PopupView
    {
        [SerializeField] public UILabel GuildNameLabel;
        [SerializeField] public GameObject GuildInfoContainer;
        [SerializeField] public UILabel MembersLabel;
        [SerializeField] public UILabel ExternalDescriptionLabel;
        [SerializeField] public UILabel LeaderLabel;
        [SerializeField] public UILabel LevelLabel;
        [SerializeField] public UIButton ChatButton;
        [SerializeField] public UILabel TrophyLabel;
        [SerializeField] public UIButton JoinButton;
        [SerializeField] public UIButton RequestButton;
        /// <summary>
        /// Set by the name-and-id overload; the mediator reads it in OnRegister.
        /// </summary>
        internal string GuildId;

        /// <summary>
        /// Set by the GuildInfo overload; it stays null until the summary arrives, and the
        /// mediator's join and chat handlers read it.
        /// </summary>
        internal GuildInfo GuildInfo;

        public void Populate(string guildName, string guildId)
        {
            this.GuildId = guildId;
            this.GuildNameLabel.text = guildName;
            this.GuildInfoContainer.gameObject.SetActive(false);
        }

        public void Populate(GuildInfo guildInfo)
        {
            this.GuildInfo = guildInfo;

            this.LeaderLabel.supportEncoding = false; //spinner can cause lots of parsing issues
            this.LeaderLabel.SetKey("GUILD_INFO_LEADER", guildInfo.DisplayLeaderName);

            this.MembersLabel.SetKey("MEMBER_COUNT_LABEL", NumberFormatter.Format(guildInfo.MemberCount));
            this.LevelLabel.SetKey("LEVEL_LABEL", NumberFormatter.Format(guildInfo.Level));
            this.TrophyLabel.text = NumberFormatter.Format(guildInfo.Trophies);
            this.ExternalDescriptionLabel.text = guildInfo.RecruitmentMsg;

            // A player who is already a guild member sees neither button. Otherwise an auto-join
            // guild offers Join, and every other guild offers Request.
            if (RemoteDataModel.Instance.Player.IsGuildMember)
            {
                JoinButton.gameObject.SetActive(false);
                RequestButton.gameObject.SetActive(false);
            }
            else if (guildInfo.Autojoin)
            {
                JoinButton.gameObject.SetActive(true);
                RequestButton.gameObject.SetActive(false);
            }
            else
            {
                JoinButton.gameObject.SetActive(false);
                RequestButton.gameObject.SetActive(true);
            }

            this.GuildInfoContainer.SetActive(true);
            // The container is activated first and its alpha is then tweened from 0 to 1, so the
            // details fade in.
            TweenUtil.TweenAlpha(GuildInfoContainer, 0, 1, .5f, 0, null);
        }
    }
}
