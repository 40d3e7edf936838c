/*
 * Stores a visual-effect row for protobuf-net, field by field under fixed ProtoMember numbers, and
 * exposes it read-only through IStaticVisualFx. It holds no logic or lookups of its own.
 */
using System.Collections.Generic;
using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// A visual effect: its emitter prefabs and where they are placed on caster and target.
    /// </summary>
    [ProtoContract]
    public class StaticVisualFx : StaticModel, IStaticVisualFx
    {
        /// <summary>
        /// None of these members has a JsonProperty, so any JSON key follows the property name.
        /// Renumbering a ProtoMember would make existing binary data load into the wrong member.
        /// </summary>
        [ProtoMember(1)]
        public List<string> Emitters { get; set; }

        [ProtoMember(2)]
        public VisualFxLocation Location { get; set; }

        [ProtoMember(3)]
        public List<string> BoneList { get; set; }

        [ProtoMember(4)]
        public VisualFxLocation EndLocation { get; set; }

        [ProtoMember(5)]
        public List<string> EndLocationBoneList { get; set; }

        [ProtoMember(6)]
        public MMVector3 Offset { get; set; }

        [ProtoMember(7)]
        public bool RespectCharacterRadius { get; set; }

        [ProtoMember(8)]
        public float AuthorRadius { get; set; }

        [ProtoMember(9)]
        public double BeamDurationSeconds { get; set; }

        [ProtoMember(10)]
        public double FadeTimeSeconds { get; set; }

        [ProtoMember(11)]
        public float CameraShakeRadius { get; set; }

        [ProtoMember(12)]
        public float CameraShakeDurationSeconds { get; set; }

        [ProtoMember(13)]
        public bool FollowsCharacter { get; set; }
    }
}
