/*
 * Switches the game to the battle scene. It unloads the content and world scenes and hides the
 * background gradient. It then forces synchronous asset loading with a configured concurrency cap
 * and loads the "battle" level through the root scene manager. Once that level has loaded, it
 * marks the load time and dispatches the dungeon preload signal.
 */
using UnityEngine;
using mastermind.hol.gamedata.util;
using mastermind.core.util;
using mastermind.core.net;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.bg;
using mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.main.controller
{
	public class LoadBattleSceneCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public PreloadDungeonSignal PreloadDungeonSignal { get; set; }

		[Inject("RootSceneManager")]
		public ISceneManager RootSceneManager { get; set; }
		
		[Inject("ContentSceneManager")]
		public ISceneManager ContentSceneManager { get; set; }
		
		[Inject("WorldSceneManager")]
		public ISceneManager WorldSceneManager { get; set; }

		[Inject]
		public IBgGradientManager BgGradientManager { get; set; }

		public override void Execute()
		{
			ContentSceneManager.UnloadAllScenes(false);
			WorldSceneManager.UnloadAllScenes(false);
			BgGradientManager.SetVisible(false);
			// These AssetLoader settings are static, so they stay in force for every later load
			// until something else changes them.
			AssetLoader.UseAsync = false;
			AssetLoader.MaxConcurrentLoadRequests = StaticGameProp.SyncMaxConcurrentAssetLoads;
			// Preloading is dispatched only from the load callback, so dungeon preloading never
			// starts before the battle scene exists.
			RootSceneManager.LoadLevel("battle", gameObject => {
				ProfilingUtil.MarkServer(ProfilingMetric.DungeonLoad, "Battle scene load complete");
				PreloadDungeonSignal.Dispatch();
			}, null, false);
		}
	}
}
