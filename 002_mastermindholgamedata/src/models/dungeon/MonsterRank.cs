namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// How strong a monster is within its battle.
    /// </summary>
    public enum MonsterRank
    {
        Normal = 0,
        Elite = 1,
        Boss = 2,
    }
}
