/*
 * Holds a sound effect's source names and its fade-in and fade-out durations in seconds,
 * serialized under protobuf tags on top of the shared static model base.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.battle
{
    [ProtoContract]
    public class StaticSoundFx : StaticModel, IStaticSoundFx
    {
        [ProtoMember(1)]
        public List<string> Sources { get; set; }

        [ProtoMember(2)]
        public double FadeInTimeSeconds { get; set; }

        [ProtoMember(3)]
        public double FadeOutTimeSeconds { get; set; }
    }
}
