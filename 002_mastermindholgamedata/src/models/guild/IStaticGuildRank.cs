using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
    /// <summary>
    /// A row of the guild_rank table.
    /// </summary>
    public interface IStaticGuildRank : IStaticModel
    {
        int Rank { get; }
        string Description { get; }
    }
}
