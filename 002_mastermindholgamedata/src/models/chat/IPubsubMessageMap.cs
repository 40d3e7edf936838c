using System;

namespace mastermind.hol.gamedata.models.chat
{
	/// <summary>
	/// How to read one kind of pubsub message: the class it becomes, and whether its JSON uses
	/// the server's snake_case names (read through the HolContractResolver).
	/// </summary>
	public interface IPubsubMessageMap
	{
		Type Type { get; }

		bool UseContractResolver { get; }
	}
}
