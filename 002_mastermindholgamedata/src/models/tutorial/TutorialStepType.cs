namespace mastermind.hol.gamedata.models.tutorial
{
    /// <summary>
    /// What a tutorial step waits for.
    /// </summary>
    public enum TutorialStepType
    {
        Anywhere = 0,
        Button = 1,
        Character = 2,
        Ground = 3,
        Move = 4,
        Optional = 5,
        Popup = 6,
        PopupClose = 7,
        Server = 8,
        Town = 9,
        BattleReady = 10,
        BattleComplete = 11,
    }
}
