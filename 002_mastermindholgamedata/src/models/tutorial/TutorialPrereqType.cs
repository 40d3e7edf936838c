namespace mastermind.hol.gamedata.models.tutorial
{
    /// <summary>
    /// What must happen before a tutorial step starts.
    /// </summary>
    public enum TutorialPrereqType
    {
        Zero = 0,
        TutorialComplete = 1,
        HeroProfileEnhance = 2,
        HeroProfileEvolve = 3,
    }
}
