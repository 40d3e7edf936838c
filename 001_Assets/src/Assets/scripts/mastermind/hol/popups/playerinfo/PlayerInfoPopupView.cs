/*
 * Shows another player's profile in two phases. A public Populate overload first fills whatever
 * its caller already knows (a guild member, a join requester, a name and id, or a leaderboard
 * entry) and hides the sections it cannot fill. It then calls GetPlayerInfo, which starts a server
 * request. On success, the private Populate(PlayerInfo) fills in the full profile: level,
 * trophies, league, guild, one equipment row per hero summed into total power, and a row for each
 * affix of every active enchant. On failure the popup dismisses itself. Each frame the enchant
 * time labels are refreshed, and a pending request is cancelled when the view is disabled or
 * destroyed.
 */
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.gamedata.util;
using mastermind.hol.equipment;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.util;
using mastermind.hol.util;

using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.profile.heroprofile;
using Assets.scripts.mastermind.hol.profile.inventory;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.util;

using System;
using System.Linq;
using System.Collections.Generic;

using Assets.Plugins.mastermind.gamedata.models.guild;

using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups.playerinfo
{
    public class PlayerInfoPopupView : PopupView
    {

        [SerializeField]
        public UITable ContentTable;

        [SerializeField]
        public UILabel Name;

        [SerializeField]
        public UILabel Level;

        [SerializeField]
        public UILabel Trophies;

        [SerializeField]
        public UISprite TrophyIcon;

        [SerializeField]
        public UILabel Power;

        [SerializeField]
        public UISprite PowerIcon;

        [SerializeField]
        public UILabel League;

        [SerializeField]
        public UISprite LeagueIcon;

        [SerializeField]
        public UIWidget GuildInfoContainer;

        [SerializeField]
        public UILabel Rank;

        [SerializeField]
        public UILabel Joined;

        [SerializeField]
        public UILabel LastLogin;

        [SerializeField]
        public UILabel Points;

        [SerializeField]
        public UIWidget GuildNameContainer;

        [SerializeField]
        public UILabel GuildNameLabel;

        [SerializeField]
        public UILabel GuildNameLbl;

        [SerializeField]
        public List<PlayerInfoRowBehavior> HeroInfos;

        [SerializeField]
        public UITable HeroTable;

        [SerializeField]
        public UIWidget GuildButtonContainer;

        [SerializeField]
        public UIButton KickButton;

        [SerializeField]
        public UIButton ChangeRankButton;

        [SerializeField]
        public UIButton GuildInfoButton;

        [SerializeField]
        public UIButton ChatButton;

        [SerializeField]
        public UIButton BlockButton;

        [SerializeField]
        public HeroProfleEnchantDetailsView EnchantDetailsPrefab;

        [SerializeField]
        public UIWidget EnchantsContainer;

        /// <summary>
        /// Pairs each spawned enchant row with the enchant item it describes, so UpdateAffixLabels
        /// can recompute that row's remaining time; an enchant with three affixes adds three pairs.
        /// </summary>
        private readonly PairList<HeroProfleEnchantDetailsView, PlayerItem> enchantLabels = new PairList<HeroProfleEnchantDetailsView, PlayerItem>();

        /// <summary>
        /// Set only by Populate(GuildMember); the mediator reads it for kick and change-rank.
        /// </summary>
        internal GuildMember GuildMember;

        /// <summary>
        /// Null until the server response arrives; the mediator's chat, block and guild info
        /// handlers read it.
        /// </summary>
        internal PlayerInfo PlayerInfo;

        /// <summary>
        /// Kept so OnDisable and OnDestroy can cancel a request that is still pending.
        /// </summary>
        private PlayerGetPlayerInfoServerCommand _serverCommand;

        /// <summary>
        /// Only the name/id overload assigns this; the other overloads leave the enum's default,
        /// Items.
        /// </summary>
        private ViewState _state;

        public enum ViewState
        {
            Items,
            Pvp,
        }

        /// <summary>
        /// Fills the guild-specific fields straight from the member record and then fetches the
        /// full profile.
        /// </summary>
        public void Populate(GuildMember guildMember)
        {
            GuildNameContainer.gameObject.SetActive(false);
            EnchantsContainer.gameObject.SetActive(false);
            GuildMember = guildMember;
            Name.text = guildMember.MemberName;
            Trophies.text = guildMember.MemberTrophies.ToString();
            PopulateLevel(guildMember.MemberLevel);
            PopulateLeague(guildMember.MemberLeagueId);
            Rank.SetKey(guildMember.GetRankName());
            Joined.text = guildMember.GetJoinedDate();
            Points.text = guildMember.GuildRestockCurrency.ToString();
            var player = RemoteDataModel.Instance.GetGuildMemberInfo();
            // Kick needs the kick_member permission and a target RankId greater than the local
            // member's; change rank needs only the rank check. For example, local RankId 1 and
            // target 2 shows both buttons (given the permission), while equal ranks hide both.
            KickButton.gameObject.SetActive(player.HasPermission("kick_member") && guildMember.RankId > player.RankId);
            ChangeRankButton.gameObject.SetActive(guildMember.RankId > player.RankId);
            GetPlayerInfo(GuildMember.MemberId);
        }

        /// <summary>
        /// A join requester has no guild data yet, so the guild buttons, guild info and guild name
        /// sections are hidden.
        /// </summary>
        public void Populate(GuildJoinRequester requester)
        {
            GuildButtonContainer.gameObject.SetActive(false);
            GuildInfoContainer.gameObject.SetActive(false);
            GuildNameContainer.gameObject.SetActive(false);
            EnchantsContainer.gameObject.SetActive(false);
            Name.text = requester.RequesterName;
            Trophies.text = requester.RequesterTrophies.ToString();
            PopulateLevel(requester.RequesterLevel);
            PopulateLeague(requester.RequesterLeagueId);
            GetPlayerInfo(requester.RequesterId);
        }

        /// <summary>
        /// Level, trophies, league and power are hidden here so EnableGo can fade them in once the
        /// server data arrives.
        /// </summary>
        public void Populate(string playerName, string playerId, ViewState state)
        {
            _state = state;
            GuildButtonContainer.gameObject.SetActive(false);
            GuildInfoContainer.gameObject.SetActive(false);
            EnchantsContainer.gameObject.SetActive(false);
            Name.text = playerName;
            Level.gameObject.SetActive(false);
            Trophies.gameObject.SetActive(false);
            TrophyIcon.gameObject.SetActive(false);
            LeagueIcon.gameObject.SetActive(false);
            League.gameObject.SetActive(false);
            PowerIcon.gameObject.SetActive(false);
            Power.gameObject.SetActive(false);
            GuildNameContainer.gameObject.SetActive(false);
            GetPlayerInfo(playerId);
        }

        public void Populate(LeaderboardItem leaderboardItem)
        {
            // Leaderboard entries always use the Items state, so equipment is chosen by what is
            // equipped on each hero.
            Populate(leaderboardItem.DisplayEntityName, leaderboardItem.Id, ViewState.Items);
        }

        private void GetPlayerInfo(string playerId)
        {
            // The table is laid out with the partly filled content before the request goes out.
            ContentTable.Reposition();
            _serverCommand = new PlayerGetPlayerInfoServerCommand(OnPlayerInfoComplete, playerId);
            _serverCommand.StartRequest();
        }

        /// <summary>
        /// Called only from OnPlayerInfoComplete with the first PlayerInfo found in the server
        /// results.
        /// </summary>
        private void Populate(PlayerInfo playerInfo)
        {
            PlayerInfo = playerInfo;
            // Encoding is turned off so the player-chosen name is shown literally instead of being
            // parsed for NGUI color or markup tags; the guild name is handled the same way.
            Name.supportEncoding = false;
            Name.text = playerInfo.DisplayPlayerName;
            // Chat and block are hidden when the profile being viewed is the local player's own.
            ChatButton.gameObject.SetActive(RemoteDataModel.Instance.Player.Id != playerInfo.Id);
            BlockButton.gameObject.SetActive(RemoteDataModel.Instance.Player.Id != playerInfo.Id);
            EnableGo(Level.gameObject);
            PopulateLevel(playerInfo.Level);
            EnableGo(Trophies.gameObject);
            EnableGo(TrophyIcon.gameObject);
            Trophies.text = playerInfo.Trophies.ToString();
            PopulateLeague(playerInfo.StaticLeagueId);
            EnableGo(GuildNameContainer.gameObject);
            GuildNameLabel.supportEncoding = false;
            // A player without a guild shows an empty name.
            GuildNameLabel.text = playerInfo.DisplayGuildName ?? string.Empty;
            GuildInfoButton.gameObject.SetActive(playerInfo.GuildId != null);
            var totalPower = 0;
            // Hero class ids 1 to 3 map to HeroInfos[0] to HeroInfos[2], so the view needs at
            // least three rows; FirstOrDefault yields null when the player does not own that hero.
            for (var i = 1; i <= 3; i++)
            {
                var playerHero = playerInfo.Heroes.FirstOrDefault(x => x.StaticHero.Id == i);
                // Each row returns the summed PowerScore of the equipment it shows, which is added
                // into the power figure shown in the header.
                totalPower += HeroInfos[i - 1].Populate(
                    playerInfo.Equipment
                        .Where(x => x.StaticEquipment.HeroClass.Id == i && _state == ViewState.Pvp ? x.IsPvpDefenceEquipment() : x.IsEquippedOnPlayerHero(playerHero))
                        .ToList(),
                    playerInfo.GuildItemRanks);
            }

            EnableGo(PowerIcon.gameObject);
            EnableGo(Power.gameObject);

            Power.text = totalPower.ToString();

            LastLogin.text = DateTimeFormatter.DisplayDate(new MmDateTime(playerInfo.LastLoginTime));

            // Enchant rows are stacked downward from y = -50 in steps of 30 at x = -255, so the
            // first three sit at -50, -80 and -110.
            var y = -50;
            const int dy = 30;
            const int width = 500;
            foreach (var enchant in playerInfo.Enchants)
            {
                // Only enchants active at this moment produce rows, one row per affix.
                if (enchant.IsActiveEnchant(MmDateTime.Now.UnixTime))
                {
                    foreach (var affix in enchant.GetAffixes(playerInfo.GuildItemRanks))
                    {
                        var go = NGUITools.AddChild(EnchantsContainer.gameObject, EnchantDetailsPrefab.gameObject);
                        go.SetActive(true);
                        var enchantLabel = go.GetComponent<HeroProfleEnchantDetailsView>();
                        enchantLabel.NameLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                        enchantLabel.SetWidth(width);
                        enchantLabel.NameLabel.text = affix.GetDisplayDescription();

                        enchantLabels.Add(enchantLabel, enchant);
                        var widget = go.GetComponent<UIWidget>();
                        widget.SetXY(-255, y);
                        y -= dy;
                    }
                }
            }

            // The container grows by 30 for each row added; three rows add 90 to its current
            // height.
            EnchantsContainer.height += Math.Abs(dy) * enchantLabels.Count;
            // The enchant section stays hidden when no row was created.
            EnchantsContainer.gameObject.SetActive(enchantLabels.Count > 0);

            // Time labels are filled right away instead of waiting for the next Update.
            UpdateAffixLabels();

            // Both tables are repositioned only after all hero and enchant rows have been added.
            HeroTable.Reposition();
            ContentTable.Reposition();
        }

        /// <summary>
        /// Stagger delay for EnableGo: each activated element starts its 0.95s fade 0.015s after
        /// the previous one, so start times run 0, 0.015, 0.03 and so on.
        /// </summary>
        private float _delay;
        private void EnableGo(GameObject go)
        {
            // Elements that are already visible are left alone, so only those hidden by an earlier
            // Populate fade in.
            if (!go.activeSelf)
            {
                go.SetActive(true);
                TweenUtil.TweenAlpha(go.gameObject, 0f, 1f, 0.95f, _delay);
                _delay += 0.015f;
            }
        }

        private void PopulateLevel(int level)
        {
            // The localized LEVEL_LABEL string acts as a format string with the level as its
            // single argument.
            Level.text = String.Format(LocalizationModel.Instance.Get("LEVEL_LABEL"), level);
        }

        private void PopulateLeague(int leagueId)
        {
            // An id with no league in static data hides both the icon and the label.
            var pvpLeague = StaticDataModel.Instance.Get<IStaticPvpLeague>(leagueId);
            if (pvpLeague != null)
            {
                LeagueIcon.gameObject.SetActive(true);
                if (pvpLeague.Icon != null)
                {
                    // The atlas loads asynchronously, so the sprite appears only when the callback
                    // runs.
                    AtlasLoader.Instance.LoadAtlasForSprite(pvpLeague.Icon, atlas =>
                    {
                        LeagueIcon.atlas = atlas;
                        LeagueIcon.spriteName = pvpLeague.Icon;
                    });
                }

                League.gameObject.SetActive(true);
                League.SetKey(pvpLeague.DisplayName);
            }
            else
            {
                LeagueIcon.gameObject.SetActive(false);
                League.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only the first result whose exact type is PlayerInfo is used; a failed request dismisses
        /// the popup.
        /// </summary>
        private void OnPlayerInfoComplete(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashinfo)
        {
            if (success)
            {
                foreach (var remoteModel in serverresultobjects)
                {
                    if (remoteModel.GetType() == typeof(PlayerInfo))
                    {
                        Populate((PlayerInfo)remoteModel);
                        break;
                    }
                }
            }
            else
            {
                PopupManager.Instance.DismissPopup<PlayerInfoPopupView>();
            }
        }

        protected override void OnDisable()
        {
            // Cancelling keeps OnPlayerInfoComplete from populating a view that is no longer
            // shown.
            if (_serverCommand != null)
            {
                _serverCommand.Cancel();
            }
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            if (_serverCommand != null)
            {
                _serverCommand.Cancel();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// An enchant that runs out while the popup is open switches from its remaining time to the
        /// localized expired text.
        /// </summary>
        private void UpdateAffixLabels()
        {
            foreach (var col in enchantLabels)
            {
                if (col.Value.IsActiveEnchant(MmDateTime.Now.UnixTime))
                {
                    col.Key.TImeLeftLabel.text = DateTimeFormatter.FormatTimeSpan(col.Value.GetTimeRemaining(), true);
                }
                else
                {
                    col.Key.TImeLeftLabel.text = LocalizationModel.Instance.Get("TIME_EXPIRED");
                }
            }
        }

        /// <summary>
        /// Runs every frame so the remaining times count down live.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            UpdateAffixLabels();
        }

    }
}
