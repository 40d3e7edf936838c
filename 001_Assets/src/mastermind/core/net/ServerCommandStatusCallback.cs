using mastermind.hol.gamedata.net;

namespace mastermind.core.net
{
	/// <summary>
	/// Reports how a server command ended, for listeners that watch every command.
	/// </summary>
	public delegate void ServerCommandStatusCallback(JSONServerCommand command, ServerCommandStatus status);
}
