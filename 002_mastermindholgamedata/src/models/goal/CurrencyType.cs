namespace mastermind.hol.gamedata.models.goal
{
    /// <summary>
    /// Kinds of currency a cost or reward is paid in; several names stand for the same currency.
    /// </summary>
    public enum CurrencyType
    {
        SoftCurrency = 0,
        Gold = SoftCurrency,
        Coin = SoftCurrency,
        Coins = SoftCurrency,
        COINS = SoftCurrency,
        HardCurrency = 1,
        Gem = HardCurrency,
        GuildCurrency = 2,
        GuildRestock = 3,
        GuildGoods = GuildRestock,
        GuildPoints = GuildRestock,
        CraftingMaterials = GuildRestock,
        Shards = GuildRestock,
        PointsCurrency = 4,
        BADGE_POINTS = PointsCurrency,
        Energy = 5,
        Stamina = 6,
        Xp = 7,
        Dust = 8,
        Stone = 9,
    }
}
