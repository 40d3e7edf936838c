/*
 * Declares an affix row: description text with formulae, a level range with stat values at its two
 * ends, a hide-in-UI flag, a duration in seconds, effect references and sound and visual effects;
 * StatValueAtLevel yields the stat for a given level.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// A row of the affix table.
    /// </summary>
    public interface IStaticAffix : IStaticModel
    {
        string Description { get; }
        List<string> DescriptionFormulae { get; }
        int MinLevel { get; }
        int MaxLevel { get; }
        float MinLevelStatValue { get; }
        float MaxLevelStatValue { get; }
        bool HideInUi { get; }
        double DurationSeconds { get; }
        List<StaticEffectRef> Effects { get; }
        List<IStaticVisualFx> VisualFxList { get; }
        List<IStaticSoundFx> SoundFxList { get; }
        float StatValueAtLevel(int level);
    }
}
