/*
 * Declares the read-only view of a visual-effect row that StaticVisualFx implements and that
 * StaticEffect, StaticEquipment and StaticGoal hand out from id lookups. It adds no behaviour,
 * only getters for the emitters, placement bones, offset, timing and camera-shake values.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// A row of the visual_fx table.
    /// </summary>
    public interface IStaticVisualFx : IStaticModel
    {
        List<string> Emitters { get; }
        VisualFxLocation Location { get; }
        List<string> BoneList { get; }
        VisualFxLocation EndLocation { get; }
        List<string> EndLocationBoneList { get; }
        MMVector3 Offset { get; }
        bool RespectCharacterRadius { get; }
        float AuthorRadius { get; }
        double BeamDurationSeconds { get; }
        double FadeTimeSeconds { get; }
        float CameraShakeRadius { get; }
        float CameraShakeDurationSeconds { get; }
        bool FollowsCharacter { get; }
    }
}
