using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models.events;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models
{
    /// <summary>
    /// Answers when the events of the static event table run, by tag. A null or empty tag means
    /// "not limited": always active, never ending. A tag with no event rows never runs.
    /// </summary>
    public class StaticEventDataModel
    {
        private static StaticEventDataModel _instance;

        private readonly ModelValueListCache<IStaticEvent> _eventsCache = new ModelValueListCache<IStaticEvent>();

        public static StaticEventDataModel Instance
        {
            get { return _instance ?? (_instance = new StaticEventDataModel()); }
        }

        private static long UnixTime(MmDateTime time)
        {
            return (time ?? MmDateTime.Now).UnixTime;
        }

        private List<IStaticEvent> EventsFor(string tag)
        {
            return StaticDataModel.Instance.GetWhere<IStaticEvent>(x => true, _eventsCache)
                .Where(x => x.Tag == tag)
                .ToList();
        }

        public bool IsActive(string tag, MmDateTime now = null)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return true;
            }
            long time = UnixTime(now);
            return EventsFor(tag).Any(x => x.IsActiveAt(time));
        }

        /// <summary>
        /// Time until the event next starts: zero while it runs, TimeSpan.MaxValue when it never
        /// starts again.
        /// </summary>
        public TimeSpan GetTimeSpanTillStart(string tag, MmDateTime now = null)
        {
            if (IsActive(tag, now))
            {
                return TimeSpan.Zero;
            }
            long time = UnixTime(now);
            long? next = EventsFor(tag)
                .Select(x => x.NextStartAt(time))
                .Where(x => x.HasValue)
                .Min();
            return next.HasValue ? TimeSpan.FromSeconds(next.Value - time) : TimeSpan.MaxValue;
        }

        /// <summary>
        /// Time until the running event ends: zero when it does not run, TimeSpan.MaxValue when it
        /// is not limited.
        /// </summary>
        public TimeSpan GetTimeSpanRemaining(string tag, MmDateTime now = null)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return TimeSpan.MaxValue;
            }
            long time = UnixTime(now);
            long? end = EventsFor(tag)
                .Select(x => x.CurrentEndAt(time))
                .Where(x => x.HasValue)
                .Max();
            return end.HasValue ? TimeSpan.FromSeconds(end.Value - time) : TimeSpan.Zero;
        }

        /// <summary>
        /// When the running (or else the last) window of the event began; the unix epoch when
        /// the tag is not limited or the event has not run yet.
        /// </summary>
        public MmDateTime GetStartDate(string tag, MmDateTime now = null)
        {
            long time = UnixTime(now);
            long start = 0;
            if (!string.IsNullOrEmpty(tag))
            {
                foreach (IStaticEvent staticEvent in EventsFor(tag))
                {
                    long? last = staticEvent.LastStartAt(time);
                    if (last.HasValue && last.Value > start)
                    {
                        start = last.Value;
                    }
                }
            }
            return FromUnixTime(start);
        }

        internal static MmDateTime FromUnixTime(long unixTime)
        {
            return new MmDateTime(DateTimeOffset.FromUnixTimeSeconds(unixTime).UtcDateTime);
        }

        public string GetTimeTillStart(string tag, MmDateTime now = null)
        {
            return DateTimeFormatter.FormatTimeSpan(GetTimeSpanTillStart(tag, now));
        }

        public string GetTimeRemaining(string tag, MmDateTime now = null)
        {
            return DateTimeFormatter.FormatTimeSpan(GetTimeSpanRemaining(tag, now));
        }

        /// <summary>
        /// The times from now until each start of the event that falls in [start, end), earliest
        /// first.
        /// </summary>
        public List<TimeSpan> GetTimeSpanTillStartTimesInRange(string tag, MmDateTime start, MmDateTime end)
        {
            var result = new List<TimeSpan>();
            if (string.IsNullOrEmpty(tag))
            {
                return result;
            }
            long now = UnixTime(null);
            long from = UnixTime(start);
            long to = UnixTime(end);
            var starts = new SortedSet<long>();
            foreach (IStaticEvent staticEvent in EventsFor(tag))
            {
                long? next = staticEvent.NextStartAt(from);
                while (next.HasValue && next.Value < to)
                {
                    starts.Add(next.Value);
                    next = staticEvent.NextStartAt(next.Value + 1);
                }
            }
            foreach (long time in starts)
            {
                result.Add(TimeSpan.FromSeconds(time - now));
            }
            return result;
        }
    }
}
