using System.Collections.Generic;

namespace mastermind.gamedata.models.castles
{
	/// <summary>
	/// Receives castles that arrived as pubsub messages.
	/// </summary>
	public delegate void CastlesUpdatedHandler(List<KohCastle> castles);
}
