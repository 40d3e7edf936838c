namespace mastermind.hol.gamedata.models.item
{
    /// <summary>
    /// Kinds of place a how-to-get entry points to; several names stand for the same kind.
    /// </summary>
    public enum HowToGetType
    {
        Dungeon = 0,
        DUNGEON = Dungeon,
        Item = 1,
        ITEM = Item,
        Iap = 2,
        IAP = Iap,
        Leaderboard = 3,
        LEADERBOARD = Leaderboard,
    }
}
