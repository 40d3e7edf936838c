/*
 * Declares a skill row: icon and description text with formulae, channeling time, damage text, a
 * level range with cast time, cooldown and mana cost each given as a pair at the minimum and
 * maximum level, whether it can be activated, targeting for logic and for the UI, animation speed,
 * maximum range in yards, effect references, and visual and sound effects for channeling,
 * animation, casting and execution.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// A row of the skill table.
    /// </summary>
    public interface IStaticSkill : IStaticModel
    {
        string Icon { get; }
        string Description { get; }
        List<string> DescriptionFormulae { get; }
        float ChannelingTimeSeconds { get; }
        string DamageDescription { get; }
        int MinLevel { get; }
        int MaxLevel { get; }
        double MinLevelCastTimeSeconds { get; }
        double MaxLevelCastTimeSeconds { get; }
        double MinLevelCooldownSeconds { get; }
        double MaxLevelCooldownSeconds { get; }
        float MinLevelManaCost { get; }
        float MaxLevelManaCost { get; }
        bool IsActivatable { get; }
        SkillTarget TargetType { get; }
        SkillUiTargetType UiTargetType { get; }
        float AnimationSpeed { get; }
        float MaxRangeYards { get; }
        List<StaticEffectRef> Effects { get; }
        List<IStaticVisualFx> ChannelingVisualFxList { get; }
        List<IStaticVisualFx> AnimVisualFxList { get; }
        List<IStaticSoundFx> ChannelingSfx { get; }
        List<IStaticSoundFx> ExecuteCastSfx { get; }
        List<IStaticSoundFx> CastingSfx { get; }
    }
}
