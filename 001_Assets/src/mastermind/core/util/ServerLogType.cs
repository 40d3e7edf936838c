namespace mastermind.core.util
{
	/// <summary>
	/// The kind of a server log line. The server receives the member name as the log type.
	/// </summary>
	public enum ServerLogType
	{
		Info,
		Error,
		FatalError,
		GameDataUpdateError,
		Performance,
		SystemInfo,
		Tutorial,
		Iap,
		IapProxy,
		IapFailed,
		HockeyApp,
		Replaykit,
		Byzantine,
		StartupLoadProfiling,
		DungeonLoadProfiling,
		ConfigureBattleProfiling,
		AssetCacheFlushProfiling,
		JsonServerCommandProfiling,
		AssetLoaderProfiling,
	}
}
