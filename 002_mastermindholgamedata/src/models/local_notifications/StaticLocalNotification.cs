using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.local_notifications
{
    /// <summary>
    /// A local notification: fired at the start of its event or before an existing one ends
    /// (EventTiming), or computed from the player (CustomType).
    /// </summary>
    [ProtoContract]
    public class StaticLocalNotification : StaticLimitedModel, IStaticLocalNotification
    {
        [ProtoMember(1)]
        public string Description { get; set; }

        [ProtoMember(2)]
        public int Priority { get; set; }

        [ProtoMember(3)]
        public LocalNotificationType CustomType { get; set; }

        [ProtoMember(4)]
        public EventTiming EventTiming { get; set; }

        [ProtoMember(5)]
        public float OffsetMinutes { get; set; }
    }
}
