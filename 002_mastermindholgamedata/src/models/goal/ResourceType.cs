namespace mastermind.hol.gamedata.models.goal
{
    /// <summary>
    /// Refilling resources of a player; several names stand for the same resource.
    /// </summary>
    public enum ResourceType
    {
        Energy = 0,
        Pve = Energy,
        Stamina = 1,
        Pvp = Stamina,
        Spirit = 2,
        RaidBossEnergy = 3,
        RaidbossEnergy = RaidBossEnergy,
        Raidboss_Energy = RaidBossEnergy,
        raidBossEnergyPoint = RaidBossEnergy,
        KohEnergy = 4,
        Koh_Energy = KohEnergy,
        Gold = 5,
    }
}
