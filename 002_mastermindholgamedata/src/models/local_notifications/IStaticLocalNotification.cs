namespace mastermind.hol.gamedata.models.local_notifications
{
    /// <summary>
    /// A row of the local_notification table.
    /// </summary>
    public interface IStaticLocalNotification : IStaticLimitedModel
    {
        string Description { get; }
        int Priority { get; }
        LocalNotificationType CustomType { get; }
        EventTiming EventTiming { get; }
        float OffsetMinutes { get; }
    }
}
