/*
 * Confirmation popup for handing guild leadership to a member. Populate must run first, since it
 * stores the member the mediator reads on confirm.
 */
using UnityEngine;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.localization;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    public class GuildChangeLeaderPopupView : PopupView
    {
        [SerializeField]
        public UIButton CancelButton;

        [SerializeField]
        public UIButton ConfirmButton;

        [SerializeField]
        public UILabel Message;

        internal GuildMember GuildMember;

        public GuildChangeLeaderPopupView ()
        {
        }

        public void Populate(GuildMember guildMember)
        {
            GuildMember = guildMember;
            // Puts the member's name into the localized template's first placeholder.
            Message.text = string.Format(LocalizationModel.Instance.Get("CHANGE_LEADER_MSG"), guildMember.GetMemberName());
        }
    }
}
