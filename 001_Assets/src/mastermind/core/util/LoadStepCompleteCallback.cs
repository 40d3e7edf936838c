namespace mastermind.core.util
{
	/// <summary>
	/// Called by a loading step when it is done; error says what failed when success is false.
	/// </summary>
	public delegate void LoadStepCompleteCallback(bool success, string error);
}
