/*
 * A guild ranking row: a guild member and a damage total, both settable.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;

namespace Assets.scripts.mastermind.hol.guild.models
{
    public interface IGuildRankingDisplayModel : IHolModel
    {
        long Damage { get; set; }
        GuildMember GuildMember { get; set; }
    }
}
