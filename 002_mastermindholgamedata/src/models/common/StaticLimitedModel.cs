/*
 * Base for rows that can be time-limited. It stores only LimitedTag and forwards every timing
 * question, with the tag and the optional now, to the StaticEventDataModel singleton, adding no
 * logic of its own. A null now is forwarded unchanged.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.common
{
    /// <summary>
    /// A static row limited to the times of an event: LimitedTag names the event rows that say
    /// when it runs. All timing questions go to StaticEventDataModel.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(201, typeof(mastermind.hol.gamedata.models.dungeon.StaticDungeon))]
    [ProtoInclude(202, typeof(mastermind.hol.gamedata.models.news.StaticHomeNews))]
    [ProtoInclude(203, typeof(mastermind.hol.gamedata.models.local_notifications.StaticLocalNotification))]
    [ProtoInclude(204, typeof(mastermind.hol.gamedata.models.item.StaticItem))]
    [ProtoInclude(205, typeof(mastermind.hol.gamedata.models.iap.StaticIap))]
    [ProtoInclude(206, typeof(mastermind.hol.gamedata.models.leaderboard.StaticLeaderboard))]
    public class StaticLimitedModel : StaticModel, IStaticLimitedModel
    {
        [ProtoMember(1), JsonProperty("limited_tag")]
        public string LimitedTag { get; set; }

        /// <summary>
        /// Null and empty tags both count as not limited. The other methods still forward such a
        /// tag, and what they return for it is decided by StaticEventDataModel.
        /// </summary>
        public bool IsLimited()
        {
            return !string.IsNullOrEmpty(LimitedTag);
        }

        public bool IsActive(MmDateTime now = null)
        {
            return StaticEventDataModel.Instance.IsActive(LimitedTag, now);
        }

        public MmDateTime GetStartDate(MmDateTime now = null)
        {
            return StaticEventDataModel.Instance.GetStartDate(LimitedTag, now);
        }

        public TimeSpan GetTimeSpanRemaining(MmDateTime now = null)
        {
            return StaticEventDataModel.Instance.GetTimeSpanRemaining(LimitedTag, now);
        }

        public TimeSpan GetTimeSpanTillStart(MmDateTime now = null)
        {
            return StaticEventDataModel.Instance.GetTimeSpanTillStart(LimitedTag, now);
        }

        public string GetTimeRemaining(MmDateTime now = null)
        {
            return StaticEventDataModel.Instance.GetTimeRemaining(LimitedTag, now);
        }

        public string GetTimeTillStart(MmDateTime now = null)
        {
            return StaticEventDataModel.Instance.GetTimeTillStart(LimitedTag, now);
        }

        /// <summary>
        /// Unlike the other methods, this one has no default: both ends of the range must be given.
        /// </summary>
        public List<TimeSpan> GetTimeSpanTillStartTimesInRange(MmDateTime start, MmDateTime end)
        {
            return StaticEventDataModel.Instance.GetTimeSpanTillStartTimesInRange(LimitedTag, start, end);
        }
    }
}
