/*
 * Scroll-list cell that shows one guild's name, level, trophies and member count, and chooses
 * which join button appears. Populate stores the item as GuildInfo for the mediator's handlers; an
 * item of any other model type sets it to null and leaves the labels as they were.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild.join
{
    public class GuildJoinCellView : View, IGenericScrollViewCell
    {
        [SerializeField] public UIButton JoinButton;
        [SerializeField] public UIButton RequestButton;

        [SerializeField] public UILabel NameLabel;
        [SerializeField] public UILabel LevelLabel;
        [SerializeField] public UILabel TrophiesLabel;
        [SerializeField] public UILabel MemberCountLabel;
        [SerializeField] public UIButton GuildInfoButton;

        internal GuildInfo GuildInfo;

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            GuildInfo = item as GuildInfo;

            if (GuildInfo != null)
            {
                // Encoding is off so markup-like characters in the guild name print as text.
                NameLabel.supportEncoding = false;
                NameLabel.text = GuildInfo.DisplayName;
                // The localized LEVEL_LABEL string is used as a format pattern, with the level as
                // its only argument.
                LevelLabel.text = string.Format(LocalizationModel.Instance.Get("LEVEL_LABEL"), GuildInfo.Level);
                TrophiesLabel.text = GuildInfo.Trophies.ToString();
                MemberCountLabel.text = string.Format(LocalizationModel.Instance.Get("MEMBER_COUNT_LABEL"), GuildInfo.MemberCount);

                // Exactly one button is visible: Join when the guild auto-joins, Request
                // otherwise.
                JoinButton.gameObject.SetActive(GuildInfo.Autojoin);
                RequestButton.gameObject.SetActive(!GuildInfo.Autojoin);
            }
        }
    }
}
