namespace mastermind.hol.gamedata.models.goal
{
    /// <summary>
    /// Where the client shows a goal.
    /// </summary>
    public enum ClientDisplayType
    {
        Quest = 0,
        DailyQuest = 2,
        Achievement = 1,
    }
}
