namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// Rarity grades, lowest first; the number is the id of the rarity row (and its star count).
    /// </summary>
    public enum RarityType
    {
        Common = 1,
        Uncommon = 2,
        Rare = 3,
        Epic = 4,
        Legendary = 5,
        Mythical = 6,
    }
}
