/*
 * Stores an error_string row for protobuf-net under fixed field numbers and exposes it through
 * IStaticErrorString. It only carries values and does no lookups.
 */
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.error
{
    /// <summary>
    /// The message shown for a server error code, with its button.
    /// </summary>
    [ProtoContract]
    public class StaticErrorString : StaticModel, IStaticErrorString
    {
        [ProtoMember(1)]
        public string Code { get; set; }

        [ProtoMember(2)]
        public string TitleText { get; set; }

        [ProtoMember(3)]
        public string BodyText { get; set; }

        [ProtoMember(4)]
        public string ButtonText { get; set; }

        /// <summary>
        /// ButtonFunction is serialized as its enum value. ButtonFunctionTarget is the integer
        /// paired with it, and nothing here checks that the two fit together.
        /// </summary>
        [ProtoMember(5)]
        public ButtonFunction ButtonFunction { get; set; }

        [ProtoMember(6)]
        public int ButtonFunctionTarget { get; set; }

        [ProtoMember(7)]
        public bool Dismissable { get; set; }

        [ProtoMember(8)]
        public string Icon { get; set; }
    }
}
