/*
 * Read-only view of a monster row: visuals, health, rank, affix groups, death sounds and a
 * soft-currency reward that is a StaticEventField. Its skills come from GetLeveledSkills as
 * LeveledSkill values rather than from a stored list.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// A row of the monster table.
    /// </summary>
    public interface IStaticMonster : IStaticModel
    {
        string Character { get; }
        string Texture { get; }
        float Scale { get; }
        List<StaticAffixGroup> Affixes { get; }
        int Health { get; }
        StaticEventField<float> SoftCurrencyReward { get; }
        bool TrackHealth { get; }
        MonsterRank Rank { get; }
        List<IStaticSoundFx> DeathSfx { get; }
        IEnumerable<LeveledSkill> GetLeveledSkills();
    }
}
