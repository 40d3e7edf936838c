/*
 * One raid boss ranking row: a guild member and their damage contribution, both read-only.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.raidboss;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
    public interface IRaidBossRankingDisplayModel : IHolModel
    {
        DamageContribution DamageContribution { get; }
        GuildMember GuildMember { get; }
    }
}
