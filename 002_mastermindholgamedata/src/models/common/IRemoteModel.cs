namespace mastermind.hol.gamedata.models.common
{
    /// <summary>
    /// An object the game server sends back. ClientType names its model class in snake_case
    /// ("player_hero" for PlayerHero), which is how a response is turned back into models.
    /// </summary>
    public interface IRemoteModel
    {
        string ClientType { get; set; }
    }
}
