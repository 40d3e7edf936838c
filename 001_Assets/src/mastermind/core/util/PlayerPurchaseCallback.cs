namespace mastermind.core.util
{
	/// <summary>
	/// Result of a purchase validation: whether it passed, whether the client should try again,
	/// and the server's error code when there is one.
	/// </summary>
	public delegate void PlayerPurchaseCallback(bool success, bool shouldRetry, string errorCode = null);
}
