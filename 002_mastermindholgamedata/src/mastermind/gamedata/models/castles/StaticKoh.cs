/*
 * Holds a castle contest's serialized settings and answers every scheduling question by passing
 * its LimitedTag, and an optional moment, to StaticEventDataModel.Instance, so it keeps no time
 * state of its own. The tag is the only link between the contest and the event calendar, so
 * changing it moves every answer together. Protobuf field numbers 1 to 3 fix the binary layout, so
 * they must not be reused or renumbered.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.gamedata.models.castles
{
    /// <summary>
    /// A castle contest season: its kind and the time limit of its battles; runs while the event
    /// named by its limited tag runs.
    /// </summary>
    [ProtoContract]
    public class StaticKoh : StaticModel, IStaticKoh
    {
        [ProtoMember(1)]
        public CastleType Type { get; set; }

        [ProtoMember(2)]
        public int BattleDurationSeconds { get; set; }

        [ProtoMember(3), JsonProperty("limited_tag")]
        public string LimitedTag { get; set; }

        /// <summary>
        /// True only for a non-null, non-empty tag; an untagged contest still passes its tag to the
        /// event lookups below.
        /// </summary>
        public bool IsLimited() { return !string.IsNullOrEmpty(LimitedTag); }

        /// <summary>
        /// The now argument defaults to null and is passed through unchanged, as in the methods
        /// below.
        /// </summary>
        public bool IsActive(MmDateTime now = null) { return StaticEventDataModel.Instance.IsActive(LimitedTag, now); }

        public MmDateTime GetStartDate(MmDateTime now = null) { return StaticEventDataModel.Instance.GetStartDate(LimitedTag, now); }

        public TimeSpan GetTimeSpanRemaining(MmDateTime now = null) { return StaticEventDataModel.Instance.GetTimeSpanRemaining(LimitedTag, now); }

        public TimeSpan GetTimeSpanTillStart(MmDateTime now = null) { return StaticEventDataModel.Instance.GetTimeSpanTillStart(LimitedTag, now); }

        public string GetTimeRemaining(MmDateTime now = null) { return StaticEventDataModel.Instance.GetTimeRemaining(LimitedTag, now); }

        public string GetTimeTillStart(MmDateTime now = null) { return StaticEventDataModel.Instance.GetTimeTillStart(LimitedTag, now); }

        public List<TimeSpan> GetTimeSpanTillStartTimesInRange(MmDateTime start, MmDateTime end)
        {
            return StaticEventDataModel.Instance.GetTimeSpanTillStartTimesInRange(LimitedTag, start, end);
        }
    }
}
