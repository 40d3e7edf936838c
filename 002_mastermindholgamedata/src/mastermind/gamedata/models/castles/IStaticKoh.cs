using mastermind.hol.gamedata.models;

namespace mastermind.gamedata.models.castles
{
    /// <summary>
    /// A row of the koh table.
    /// </summary>
    public interface IStaticKoh : IStaticLimitedModel
    {
        CastleType Type { get; }
        int BattleDurationSeconds { get; }
    }
}
