namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// How the player picks the target of an activated skill.
    /// </summary>
    public enum SkillUiTargetType
    {
        None = 0,
        TargetEnemy = 1,
        Enemy = TargetEnemy,
        TargetAlly = 2,
        TargetSelfGlobal = 3,
    }
}
