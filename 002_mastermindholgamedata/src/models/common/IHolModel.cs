namespace mastermind.hol.gamedata.models.common
{
    /// <summary>
    /// Anything a scroll view lists: MenuId tells the entries apart.
    /// </summary>
    public interface IHolModel
    {
        string MenuId { get; }
    }
}
