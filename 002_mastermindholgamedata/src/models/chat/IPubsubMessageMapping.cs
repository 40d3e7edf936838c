namespace mastermind.hol.gamedata.models.chat
{
	/// <summary>
	/// Finds how to read a pubsub message from the client type it carries.
	/// </summary>
	public interface IPubsubMessageMapping
	{
		/// <summary>
		/// The map for the client type, or null for an unknown one.
		/// </summary>
		IPubsubMessageMap GetMapping(string clientType);
	}
}
