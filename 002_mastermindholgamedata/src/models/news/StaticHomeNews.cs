/*
 * A protobuf-net implementation of IStaticHomeNews. It inherits the limited-time fields from
 * StaticLimitedModel and adds eight settable fields, each with a fixed ProtoMember number.
 */
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.error;

namespace mastermind.hol.gamedata.models.news
{
    /// <summary>
    /// A news panel of the home screen, shown while its event runs.
    /// </summary>
    [ProtoContract]
    public class StaticHomeNews : StaticLimitedModel, IStaticHomeNews
    {
        /// <summary>
        /// ProtoMember numbers identify fields in the binary data. Renumbering one or reusing a
        /// number breaks reading data already written.
        /// </summary>
        [ProtoMember(1)]
        public string Title { get; set; }

        [ProtoMember(2)]
        public string Description { get; set; }

        [ProtoMember(3)]
        public string Image { get; set; }

        [ProtoMember(4)]
        public int DisplayOrder { get; set; }

        [ProtoMember(5)]
        public string ButtonText { get; set; }

        [ProtoMember(6)]
        public ButtonFunction ButtonFunction { get; set; }

        [ProtoMember(7)]
        public int ButtonFunctionTarget { get; set; }

        [ProtoMember(8)]
        public int NumTimesShown { get; set; }
    }
}
