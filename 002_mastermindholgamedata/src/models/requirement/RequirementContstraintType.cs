namespace mastermind.hol.gamedata.models.requirement
{
    /// <summary>
    /// What a goal requirement constraint restricts.
    /// </summary>
    public enum RequirementContstraintType
    {
        SourceType = 0,
        Dungeon = 1,
    }
}
