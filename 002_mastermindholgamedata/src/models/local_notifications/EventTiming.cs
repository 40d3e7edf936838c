namespace mastermind.hol.gamedata.models.local_notifications
{
    /// <summary>
    /// When an event notification fires.
    /// </summary>
    public enum EventTiming
    {
        START = 0,
        EXISTING = 1,
    }
}
