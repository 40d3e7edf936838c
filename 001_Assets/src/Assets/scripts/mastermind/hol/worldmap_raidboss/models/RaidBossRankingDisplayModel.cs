/*
 * Pairs one player's damage contribution with the guild member it belongs to, forming a single row
 * of the raid-boss ranking. The row's MenuId is taken from the contribution.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.raidboss;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
    public class RaidBossRankingDisplayModel : IHolModel, IRaidBossRankingDisplayModel
    {
        public GuildMember GuildMember { get; private set; }

        public DamageContribution DamageContribution { get; private set; }

        public RaidBossRankingDisplayModel(DamageContribution damageContribution, GuildMember gm)
        {
            DamageContribution = damageContribution;
            GuildMember = gm;
        }

        public string MenuId
        {
            get { return DamageContribution.MenuId; }
        }
    }
}
