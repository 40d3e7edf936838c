/*
 * Declares castle contest kinds with explicit values.
 */
namespace mastermind.gamedata.models.castles
{
    /// <summary>
    /// Kinds of castle contest.
    /// </summary>
    public enum CastleType
    {
        None = 0,
        Castle = 1,
        GuildKingOfTheHill = 2,
        /// <summary>
        /// Guild, ConquestOfTheGuilds and GuildCastle alias value 2, so they compare equal.
        /// </summary>
        Guild = GuildKingOfTheHill,
        ConquestOfTheGuilds = GuildKingOfTheHill,
        GuildCastle = GuildKingOfTheHill,
        ConquestOfTheEmpire = 3,
    }
}
