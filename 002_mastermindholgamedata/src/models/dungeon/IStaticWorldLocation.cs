using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// A row of the world_location table.
    /// </summary>
    public interface IStaticWorldLocation : IStaticModel
    {
        MMVector3 Position { get; }
    }
}
