using System;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Which characters a skill may be aimed at; a skill may allow several.
    /// </summary>
    [Flags]
    public enum SkillTarget
    {
        None = 0,
        Self = 1,
        Ally = 2,
        AliveAlly = 4,
        OtherAlly = 8,
        DeadAlly = 16,
        Enemy = 32,
        DeadEnemy = 64,
        FlairableEnemy = 128,
        Corpse = 256,
        Ground = 512,
    }
}
