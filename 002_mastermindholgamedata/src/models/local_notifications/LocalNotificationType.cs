namespace mastermind.hol.gamedata.models.local_notifications
{
    /// <summary>
    /// Notifications computed from the player rather than from an event.
    /// </summary>
    public enum LocalNotificationType
    {
        NONE = 0,
        ENERGY = 1,
        STAMINA = 2,
        SPIRIT = 3,
        RAIDBOSS_ENERGY = 4,
        HARVESTER_COMPLETE = 5,
    }
}
