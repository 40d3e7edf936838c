/*
 * Shows one pending join request as a table row: index, name, level, trophies, a new marker and
 * the requester's league icon.
 */
using System;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.pvp;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild.member.manage
{
    public class GuildRequesterCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public UIButton ApproveButton;

        [SerializeField]
        public UIButton DenyButton;

        [SerializeField]
        public UIButton PreviewButton;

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
        public UILabel NewLabel;

        internal GuildJoinRequester GuildRequester;

        /// <summary>
        /// Generic to fit IGenericScrollViewCell. The item is cast with "as", so it must be a
        /// GuildJoinRequester for the field reads below to have a value.
        /// </summary>
        public void Populate<T>(int index, T item) where T : IHolModel
        {
            GuildRequester = item as GuildJoinRequester;

            // The marker comes from the GuildManage source, the same one
            // GuildRequesterCellMediator marks as seen.
            NewLabel.gameObject.SetActive(InAppNotificationManager.GuildManage.IsNew(GuildRequester));

            Index.text = string.Format("{0}.", index);
            Name.text = GuildRequester.RequesterName;
            Level.text = string.Format("Level {0}", GuildRequester.RequesterLevel);
            Trophies.text = GuildRequester.RequesterTrophies.ToString();

            // The league is looked up in static data by the requester's league id; the lookup
            // result is used without a null check.
            var pvpLeague = StaticDataModel.Instance.Get<IStaticPvpLeague>(GuildRequester.RequesterLeagueId);

            // The sprite is set in a callback once its atlas has loaded, so it can appear after
            // the rest of the row. With no icon name, the sprite is left unchanged.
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
