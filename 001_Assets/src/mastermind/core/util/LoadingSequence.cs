namespace mastermind.core.util
{
	/// <summary>
	/// The steps of the loading screens, in the order they happen. A loading bar sequence runs
	/// from its *_Start member to its *_Complete member and counts on the steps in between being
	/// consecutive numbers, so the component bounds are aliases of real steps. None (0) is never
	/// dispatched.
	/// </summary>
	public enum LoadingSequence
	{
		None = 0,

		// Startup: choosing the server and fetching the game metadata.
		PrepareServer,
		ShowAppSettings,
		Login,
		ReqGameMeta,

		// Static data: from the bundle, the cache or a download.
		DataDownloadStart,
		DataPreActionStart,
		DataPreActionEnd,
		DataDownloadEnd,

		// Login and preloading of the town.
		SERVER_LOGIN,
		LOAD_UIVFX,
		LOAD_UISFX,
		LOAD_SCENES,
		LOAD_ATLASES,
		LOAD_PRECACHE,
		LOAD_HEROES,
		COMPLETE,
		FINAL,

		// Preloading of a dungeon.
		Preload,
		Analyze,
		Characters,
		CharactersSequential,
		AnimationData,
		HolResourcePool,
		Environment,
		Vfx,
		Sfx,
		Complete,
		BattleModelReady,

		GameController_Start,

		ServerComponent_Get_Start = PrepareServer,
		ServerComponent_Get_Complete = DataDownloadStart,
		DownloadComponent_Download_Start = DataPreActionStart,
		DownloadComponent_Process_Complete = DataDownloadEnd,
		DungeonComponent_LoadCache_Download_LoadStaticModels_Start = Preload,
		DungeonComponent_LoadCache_Download_LoadStaticModels_Complete = BattleModelReady,
	}
}
