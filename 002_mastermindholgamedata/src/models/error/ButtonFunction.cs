namespace mastermind.hol.gamedata.models.error
{
    /// <summary>
    /// What the button of an error or news panel does.
    /// </summary>
    public enum ButtonFunction
    {
        None = 0,
        Retry = 1,
        RETRY = Retry,
        StoreItem = 2,
        IapPurchase = 3,
        BuyVipXp = 4,
    }
}
