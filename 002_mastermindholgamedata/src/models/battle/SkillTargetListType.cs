namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Whether a skill hits one target or a whole team.
    /// </summary>
    public enum SkillTargetListType
    {
        Single = 0,
        Team = 1,
        All = 2,
    }
}
