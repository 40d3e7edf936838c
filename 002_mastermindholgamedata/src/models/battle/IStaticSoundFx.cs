using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// A row of the sound_fx table.
    /// </summary>
    public interface IStaticSoundFx : IStaticModel
    {
        List<string> Sources { get; }
        double FadeInTimeSeconds { get; }
        double FadeOutTimeSeconds { get; }
    }
}
