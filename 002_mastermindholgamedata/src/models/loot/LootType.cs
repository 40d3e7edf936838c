namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// What a loot row grants.
    /// </summary>
    public enum LootType
    {
        Item = 0,
        ITEM = Item,
        Equipment = 1,
        Currency = 2,
        SoftCurrency = 3,
        Chest = 4,
        SpawnedChest = 5,
        UnitGroup = 6,
    }
}
