using System.Collections.Generic;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.net
{
	/// <summary>
	/// What a server command reports when done: success, the models the server sent back, and
	/// the side effects (rewards, level-ups ...) among them, or null when there were none.
	/// </summary>
	public delegate void ServerCommandCallback(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo);
}
