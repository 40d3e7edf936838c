/*
 * Carries one tutorial step as a protobuf contract, with every interface property as a plain
 * settable property tagged with member numbers 1 to 19 in declaration order. Those numbers, not
 * the property names, identify each field in serialized data, so renumbering or reusing one would
 * misread steps already written.
 */
using System.Collections.Generic;
using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.tutorial
{
    /// <summary>
    /// A step of the tutorial: what it points at, what it says, and which step it follows.
    /// </summary>
    [ProtoContract]
    public class StaticTutorial : StaticModel, IStaticTutorial
    {
        [ProtoMember(1)]
        public int Type { get; set; }

        [ProtoMember(2)]
        public string TargetGameobjectName { get; set; }

        [ProtoMember(3)]
        public MMVector3 TargetOffset { get; set; }

        [ProtoMember(4)]
        public float Radius { get; set; }

        [ProtoMember(5)]
        public bool BlockInput { get; set; }

        [ProtoMember(6)]
        public string Text { get; set; }

        [ProtoMember(7)]
        public MMVector3 TextOffset { get; set; }

        /// <summary>
        /// protobuf-net writes an enum as its integer value, so changing the numeric values of
        /// TutorialTextBoxAnchor, or of the other enums used here, changes what stored steps mean.
        /// </summary>
        [ProtoMember(8)]
        public TutorialTextBoxAnchor TextBoxAnchor { get; set; }

        [ProtoMember(9)]
        public TutorialArrowDirection ArrowDirection { get; set; }

        [ProtoMember(10)]
        public MMVector3 ArrowOffset { get; set; }

        [ProtoMember(11)]
        public TutorialPrereqType PrereqType { get; set; }

        [ProtoMember(12)]
        public int PrereqId { get; set; }

        [ProtoMember(13)]
        public StaticTutorialPrereqConditions PrereqConditions { get; set; }

        [ProtoMember(14)]
        public bool SkipIfComplete { get; set; }

        [ProtoMember(15)]
        public bool OncePerSession { get; set; }

        [ProtoMember(16)]
        public float CompletionDelaySeconds { get; set; }

        [ProtoMember(17)]
        public bool IsLastStep { get; set; }

        [ProtoMember(18)]
        public int ResetStep { get; set; }

        /// <summary>
        /// Protobuf writes nothing for an empty list, so after a round trip an empty ResetStepChain
        /// reads back the same as one that was never set.
        /// </summary>
        [ProtoMember(19)]
        public List<int> ResetStepChain { get; set; }
    }
}
