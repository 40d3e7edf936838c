/*
 * Declares an effect row: child effect references, with a separate set for critical hits, affix
 * ids, a radius in yards, a projectile-reversed flag, which miss, resist and critical floating
 * texts to show, summoned monsters, and visual and sound effects split into general, impact,
 * projectile and resist-or-miss lists.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// A row of the effect table.
    /// </summary>
    public interface IStaticEffect : IStaticModel
    {
        List<StaticEffectRef> Effects { get; }
        List<StaticEffectRef> CriticalHitEffects { get; }
        List<int> AffixIds { get; }
        float RadiusYards { get; }
        bool ProjectileReversed { get; }
        bool ShowMissFloatyText { get; }
        bool ShowResistFloatyText { get; }
        bool ShowCriticalFloatyText { get; }
        List<IStaticMonster> SummonMonsters { get; }
        List<IStaticVisualFx> VisualFxList { get; }
        List<IStaticVisualFx> ImpactVisualFxList { get; }
        List<IStaticVisualFx> ProjectileVisualFxList { get; }
        List<IStaticSoundFx> SoundFxList { get; }
        List<IStaticSoundFx> ImpactSoundFxList { get; }
        List<IStaticSoundFx> ResistMissSoundFxList { get; }
    }
}
