namespace mastermind.hol.gamedata.models.tutorial
{
    /// <summary>
    /// Side of the target the tutorial text box sits on.
    /// </summary>
    public enum TutorialTextBoxAnchor
    {
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3,
    }
}
