using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.events
{
    /// <summary>
    /// When an event runs: the windows of one row of the event table, asked about a unix time.
    /// </summary>
    public interface IStaticEvent : IStaticModel
    {
        string Tag { get; }

        bool IsActiveAt(long unixTime);

        long? LastStartAt(long unixTime);

        long? NextStartAt(long unixTime);

        long? CurrentEndAt(long unixTime);
    }
}
