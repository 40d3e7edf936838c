namespace mastermind.hol.gamedata.models.tutorial
{
    /// <summary>
    /// Direction the tutorial arrow points.
    /// </summary>
    public enum TutorialArrowDirection
    {
        Up = 0,
        Down = 1,
        Left = 2,
        Right = 3,
    }
}
