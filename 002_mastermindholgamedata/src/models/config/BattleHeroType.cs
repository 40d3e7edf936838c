namespace mastermind.hol.gamedata.models.config
{
    /// <summary>
    /// Whether a fighter is a hero (TypeId names a static hero) or a monster (a static monster).
    /// </summary>
    public enum BattleHeroType
    {
        Hero = 0,
        Monster = 1,
    }
}
