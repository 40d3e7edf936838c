/*
 * Turns the castle event's guild rankings into a rankings popup. The signal has no payload. When
 * the command runs, it first stops players who are not in a guild with an error popup. It then
 * pairs each ranking with the current guild member whose MemberId equals the ranking's Name. The
 * resulting list keeps the ranking order and goes to the guild rankings popup under a
 * castle-specific header.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.guild.models;
using Assets.scripts.mastermind.hol.guild.popups;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.guild;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.worldmap_castle.commands
{
    public class ShowKohRankingsSignal : strange.extensions.signal.impl.Signal
    {
    }

    /// <summary>
    /// Builds the guild ranking list for the castle event; only guild members may open it.
    /// </summary>
    internal class ShowKohRankingsCommand : Command
    {
        #region Injected Fields

        [Inject] public IRemoteCastleModel RemoteCastleModel { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }

        #endregion

        public override void Execute()
        {
            // Non-members stop here with an error popup, so Guild.Members below is read only for
            // guild members.
            if (!RemoteDataModel.Instance.Player.IsGuildMember)
            {
                PopupManager.LoadPopup<ErrorPopupView>(Popups.Error)
                    .Populate(null, null, "CANNOT_ATTACK_NOT_IN_GUILD");

                return;
            }

            List<GuildMember> guildMembers = RemoteDataModel.Instance.Guild.Members;
            List<KohGuildRanking> rankings = RemoteCastleModel.GetRankings();

            // Keeps the ranking order: for rankings A, B and C where only A and C match a member,
            // the list is A then C.
            List<IGuildRankingDisplayModel> tempList = new List<IGuildRankingDisplayModel>();
            foreach (KohGuildRanking ranking in rankings)
            {
                // Rankings are matched to members by comparing MemberId with the ranking Name;
                // rankings with no current member are dropped.
                GuildMember member = guildMembers.Find(x => x.MemberId == ranking.Name);
                if (member != null)
                {
                    // The ranking Score is shown as the member's Damage.
                    tempList.Add(new GuildRankingDisplayModel
                                 {
                                     GuildMember = member,
                                     Damage = ranking.Score
                                 });
                }
            }

            // Create Rankings View
            GuildRankingsPopupView popup = PopupManager.LoadPopup<GuildRankingsPopupView>(Popups.GuildRankings);
            popup.Populate(tempList);
            // The header key is set after Populate, so the castle header is applied to the popup
            // that was just loaded.
            popup.GuildRankingsHeaderLabel.SetKey("GUILD_CASTLE_RANKING_HEADER");
        }
    }
}
