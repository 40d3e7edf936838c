/*
 * Shows one guild member as a row: index, name, localized level, formatted trophies and restock
 * currency, rank, league icon, and a new marker. The marker fades in or out only when the member's
 * new state changes between Populate calls, tracked by a private flag.
 */
using System;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.pvp;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild.member.members
{
    public class GuildMemberCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public UIButton Button;

        [SerializeField]
        public UILabel Index;

        [SerializeField]
        public UISprite Icon;

        [SerializeField]
        public UILabel Name;

        [SerializeField]
        public UILabel Level;

        [SerializeField]
        public UILabel Trophies;

        [SerializeField]
        public UILabel Currency;

        [SerializeField]
        public UILabel Rank;

        [SerializeField]
        public GameObject NewLabel;

        internal GuildMember GuildMember;

        /// <summary>
        /// Records whether the marker is currently meant to be shown, so repeated Populate calls
        /// only start a fade when the state changes.
        /// </summary>
        private bool _isNew;
        /// <summary>
        /// The marker starts hidden so the first Populate decides whether to show it.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            NewLabel.SetActive(false);
        }

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            GuildMember = item as GuildMember;
            // A member counts as new only if GuildNewMembers says so and it is not the local
            // player. Example: populating the same new member twice fades the marker in once, and
            // when that member is no longer new it fades out once.
            if (InAppNotificationManager.GuildNewMembers.IsNew(GuildMember)
                && GuildMember.MemberId != RemoteDataModel.Instance.Player.Id)
            {
                if (!_isNew)
                {
                    _isNew = true;
                    NewLabel.SetActive(true);
                    TweenUtil.TweenAlpha(NewLabel, 1, .1f);
                }
            }
            else if (_isNew)
            {
                _isNew = false;
                // Only fades the marker; its object stays active.
                TweenUtil.TweenAlpha(NewLabel, 0, 1.9f, .5f);
            }

            Index.text = string.Format("{0}.", index);
            Name.text = GuildMember.GetMemberName();
            // LEVEL_LABEL is used as a format string, with the level as argument 0.
            Level.text = string.Format(LocalizationModel.Instance.Get("LEVEL_LABEL"), GuildMember.MemberLevel);
            Trophies.text = NumberFormatter.Format(GuildMember.MemberTrophies);
            Currency.text = NumberFormatter.Format(GuildMember.GuildRestockCurrency);
            Rank.SetKey(GuildMember.GetRankName());

            var pvpLeague = StaticDataModel.Instance.Get<IStaticPvpLeague>(GuildMember.MemberLeagueId);

            // As in GuildRequesterCellView, the icon is set once its atlas has loaded, and a
            // league with no icon leaves the sprite unchanged.
            if (pvpLeague.Icon != null)
            {
                AtlasLoader.Instance.LoadAtlasForSprite(pvpLeague.Icon, atlas =>
                {
                    Icon.atlas = atlas;
                    Icon.spriteName = pvpLeague.Icon;
                });
            }
        }
    }
}
