namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Where on the caster or target a visual effect is placed.
    /// </summary>
    public enum VisualFxLocation
    {
        Undefined = 0,
        None = Undefined,
        CasterPosition = 1,
        CasterCenterPosition = 2,
        CasterHeadPosition = 3,
        CasterBone = 4,
        CasterBulletOrigin = 5,
        TargetPosition = 6,
        TargetCenterPosition = 7,
        TargetHeadPosition = 8,
        TargetBone = 9,
        EffectOrigin = 10,
        Center = 11,
        Head = 12,
        Weapon = 13,
    }
}
