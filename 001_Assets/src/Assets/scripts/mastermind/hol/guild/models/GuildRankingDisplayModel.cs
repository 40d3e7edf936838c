/*
 * Pairs a guild member with a damage amount for the rankings list; MenuId is taken from the
 * member.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;

namespace Assets.scripts.mastermind.hol.guild.models
{
    public class GuildRankingDisplayModel: IHolModel, IGuildRankingDisplayModel
    {
        public long Damage { get; set; }

        public GuildMember GuildMember { get; set; }

        public string MenuId
        {
            get { return GuildMember.MenuId; }
        }
    }
}
