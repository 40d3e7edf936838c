using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.events
{
    /// <summary>
    /// A row of the event table: when the event named by Tag runs. With RecurrenceSeconds above 0
    /// the window [StartTime, EndTime) comes back every RecurrenceSeconds from StartTime on.
    /// </summary>
    [ProtoContract]
    public class StaticEvent : StaticModel, IStaticEvent
    {
        [ProtoMember(1), JsonProperty("tag")]
        public string Tag { get; set; }

        [ProtoMember(2), JsonProperty("start_time")]
        public long StartTime { get; set; }

        [ProtoMember(3), JsonProperty("end_time")]
        public long EndTime { get; set; }

        [ProtoMember(4), JsonProperty("recurrence_seconds")]
        public long RecurrenceSeconds { get; set; }

        private long Duration
        {
            get { return EndTime - StartTime; }
        }

        /// <summary>
        /// Start of the window that holds unixTime or began last before it; null before the first.
        /// </summary>
        public long? LastStartAt(long unixTime)
        {
            if (unixTime < StartTime)
            {
                return null;
            }
            if (RecurrenceSeconds <= 0)
            {
                return StartTime;
            }
            return StartTime + (unixTime - StartTime) / RecurrenceSeconds * RecurrenceSeconds;
        }

        public bool IsActiveAt(long unixTime)
        {
            long? start = LastStartAt(unixTime);
            return start.HasValue && unixTime < start.Value + Duration;
        }

        /// <summary>
        /// The first start at or after unixTime, or null when the event does not start again.
        /// </summary>
        public long? NextStartAt(long unixTime)
        {
            if (unixTime <= StartTime)
            {
                return StartTime;
            }
            if (RecurrenceSeconds <= 0)
            {
                return null;
            }
            long last = LastStartAt(unixTime).Value;
            return last == unixTime ? last : last + RecurrenceSeconds;
        }

        /// <summary>
        /// The end of the window running at unixTime, or null when none runs.
        /// </summary>
        public long? CurrentEndAt(long unixTime)
        {
            if (!IsActiveAt(unixTime))
            {
                return null;
            }
            return LastStartAt(unixTime).Value + Duration;
        }
    }
}
