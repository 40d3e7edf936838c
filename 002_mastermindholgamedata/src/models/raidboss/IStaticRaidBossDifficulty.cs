/*
 * Read-only contract for a raid boss difficulty row: its group, difficulty power, damage cap and
 * duration in seconds, a display damage multiplier string, and affix group lists for heroes,
 * tracked monsters and untracked monsters.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.raidboss
{
    /// <summary>
    /// A row of the raid_boss_difficulty table.
    /// </summary>
    public interface IStaticRaidBossDifficulty : IStaticModel
    {
        int GroupId { get; }
        int DifficultyPower { get; }
        int DamageCap { get; }
        int DurationSeconds { get; }
        string DisplayDamageMultiplier { get; }
        List<StaticAffixGroup> HeroAffixes { get; }
        List<StaticAffixGroup> TrackedMonsterAffixes { get; }
        List<StaticAffixGroup> UntrackedMonsterAffixes { get; }
    }
}
