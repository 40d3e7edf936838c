namespace mastermind.hol.gamedata.models.requirement
{
    /// <summary>
    /// What a goal counts.
    /// </summary>
    public enum RequirementType
    {
        Fight = 0,
        LimitedFight = 1,
        NormalFightHarvester = 2,
        NormalFightRaidBoss = 3,
        EquipmentUpgrade = 4,
        HeroSlot = 5,
    }
}
