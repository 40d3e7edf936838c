namespace mastermind.hol.gamedata.models.common
{
    /// <summary>
    /// A row of static game data: its id, its internal name and the key of its shown name; a
    /// scroll view tells rows apart by MenuId.
    /// </summary>
    public interface IStaticModel : IHolModel
    {
        int Id { get; }

        string Name { get; }

        string DisplayName { get; }
    }
}
