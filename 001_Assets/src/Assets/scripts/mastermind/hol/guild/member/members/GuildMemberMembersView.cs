/*
 * Fills the guild members tab with the guild name, summed trophies, restock currency, the message
 * of the day and a sorted member list. It follows RemoteDataModel's GuildChanged event only
 * between activation and deactivation, and both of those reset the scroll position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.guild;
using Assets.scripts.mastermind.UI;

namespace Assets.scripts.mastermind.hol.guild.member.members
{
    public class GuildMemberMembersView: GenericScrollView<GuildMemberCellView, GuildMember>
    {
        [SerializeField]
        public UIButton LeaveGuildButton;
        [SerializeField]
        public UILabel NameLabel;
        [SerializeField]
        public UILabel TrophiesLabel;
        [SerializeField]
        public UILabel CurrencyLabel;
        [SerializeField]
        public UILabel MotdLabel;
        [SerializeField]
        public UIButton MotdLabelButton;
        [SerializeField]
        public UIInput MotdInput;

        /// <summary>
        /// Reads guild-wide data and the viewing player's permissions, then hands a sorted copy of
        /// the members to the base scroll view.
        /// </summary>
        private void Populate(Guild playerGuild, GuildStore guildStore) {
            GuildMember playerMemberInfo = RemoteDataModel.Instance.GetGuildMemberInfo();

            NameLabel.text = playerGuild.GuildName;
            // Total of every member's trophies; it stays 0 when Members is null.
            int guildMemberTrophies = 0;
            if (playerGuild.Members != null)
            {
                foreach (GuildMember curMember in playerGuild.Members)
                {
                    guildMemberTrophies += curMember.MemberTrophies;
                }
            }
            TrophiesLabel.text = NumberFormatter.Format(guildMemberTrophies);
            if (guildStore != null)
            {
                CurrencyLabel.text = NumberFormatter.Format(guildStore.GuildRestockCurrency);
            }
            else
            {
                // Shows zero currency when no guild store is loaded.
                CurrencyLabel.text = "0";
            }
            // Only members with edit_motd get an enabled message button, and GetMotd also receives
            // that permission to choose the label text.
            bool hasMotdPermission = playerMemberInfo.HasPermission("edit_motd");
            MotdLabelButton.isEnabled = hasMotdPermission;
            MotdLabel.text = playerGuild.GetMotd(hasMotdPermission);
            MotdInput.value = string.IsNullOrEmpty(playerGuild.Motd) ? string.Empty : playerGuild.Motd;

            // Sorting this copy leaves the guild's own list order unchanged.
            List<GuildMember> members = new List<GuildMember>(playerGuild.Members);

            // Lower RankId comes first; within a rank, more trophies, then higher level. For
            // example, two RankId 2 members with 500 and 800 trophies list the 800 one first.
            members.Sort(delegate(GuildMember a, GuildMember b) {
                if (a.RankId != b.RankId) {
                    return a.RankId - b.RankId;
                }
                else if (a.MemberTrophies != b.MemberTrophies) {
                    return b.MemberTrophies - a.MemberTrophies;
                }
                else if (a.MemberLevel != b.MemberLevel) {
                    return b.MemberLevel - a.MemberLevel;
                }
                return 0;
            });
            Populate(members);
        }

        public void OnGuildMemberViewActivated() {
            MotdLabel.gameObject.SetActive(true);
            MotdInput.gameObject.SetActive(false);

            // Subscribes, then calls the handler directly so the view fills without waiting for a
            // change event.
            RemoteDataModel.Instance.GuildChanged += OnGuildChanged;
            OnGuildChanged();
            ResetPosition();
        }

        public void OnGuildMemberViewDeactivated() {
            RemoteDataModel.Instance.GuildChanged -= OnGuildChanged;
            ResetPosition();
        }

        /// <summary>
        /// The default parameters let this method serve as the event handler and as a direct call.
        /// Nothing is redrawn while no guild is loaded.
        /// </summary>
        private void OnGuildChanged(object sender = null, PropertyChangedEventArgs e = null) {
            if (RemoteDataModel.Instance.Guild != null) {
                Populate(RemoteDataModel.Instance.Guild, RemoteDataModel.Instance.GuildStore);
            }
        }
    }
}
