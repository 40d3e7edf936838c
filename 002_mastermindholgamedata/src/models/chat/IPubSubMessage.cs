namespace mastermind.hol.gamedata.models.chat
{
	/// <summary>
	/// A message sent over a pubsub channel. Id tells duplicates apart and TimeCreated (unix
	/// seconds) orders them.
	/// </summary>
	public interface IPubSubMessage
	{
		string Id { get; }

		int TimeCreated { get; }
	}
}
