using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.item
{
    /// <summary>
    /// A row of the how_to_get table.
    /// </summary>
    public interface IStaticHowToGet : IStaticModel
    {
        HowToGetType Type { get; }
        List<int> Values { get; }
        int MaxNumShown { get; }
    }
}
