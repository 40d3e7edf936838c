namespace mastermind.hol.gamedata.net
{
	/// <summary>
	/// How a server command ended: answered with success, answered with an error, sent again at
	/// the server's request, or never answered because the connection failed.
	/// </summary>
	public enum ServerCommandStatus
	{
		None,
		Success,
		Error,
		Retry,
		ConnectionFailed,
	}
}
