namespace mastermind.hol.gamedata.models.tutorial
{
    /// <summary>
    /// Outcome of a tutorial step.
    /// </summary>
    public enum TutorialStepStatus
    {
        Success = 0,
        Hide = 1,
        FatalError = 2,
    }
}
