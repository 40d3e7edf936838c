using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.main;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// The start job as the player runs it: scene main, the server picker, metadata, static data,
	/// login and the preloads, against the game server stand-in on a free loopback port.
	/// </summary>
	public class StartupTests
	{
		private const string ServerPickerOk = "MainContext/PopupManager/PopupContainer/ServerPicker_Container/ServerPickerPopupView(Clone)/OkButton";

		[Fact]
		public void StartupReachesHomeAndTownWithTheServersPlayer()
		{
			string repo = GameServer.RepositoryRoot;
			string work = Path.Combine(Path.GetTempPath(), "startup-test-" + Guid.NewGuid().ToString("N"));
			string assets = Path.Combine(work, "assets");
			CopyFolder(Path.Combine(repo, "001_Assets", "Resources"), Path.Combine(assets, "Resources"));
			CopyFolder(Path.Combine(repo, "001_Assets", "Scenes"), Path.Combine(assets, "Scenes"));
			string settingsPath = Path.Combine(assets, "Resources", "settings.json");
			try
			{
				using (var server = GameServer.Start(0, settingsPath))
				{
					var settings = JObject.Parse(File.ReadAllText(settingsPath));
					settings["ServerUrl"][0]["Url"] = server.Url;
					settings["ServerPickerUrl"] = server.Url;
					File.WriteAllText(settingsPath, settings.ToString());

					Engine.Initialize(assets, Path.Combine(work, "data"));
					Assert.True(Engine.LoadScene("main"));
					Engine.Step();
					bool startupComplete = false;
					((SignalContext)Context.firstContext).injectionBinder.GetInstance<StartupCompleteSignal>().AddListener(() => startupComplete = true);

					GameObject ok = RunUntil(() => GameObject.Find(ServerPickerOk), 30f);
					Assert.NotNull(ok);
					UICamera.SimulateTap(ok);
					RunUntil(() => startupComplete ? ok : null, 120f);
					Engine.RunFor(2f);

					Assert.True(startupComplete);
					Assert.Equal((string)server.State.Player["player_name"], RemoteDataModel.Instance.Player.PlayerName);
					Assert.NotNull(StaticDataModel.Instance.Get<IStaticHero>(1));
					Assert.NotNull(GameObject.Find("MainContext/NavContext/NavTopBarView"));
					Assert.NotNull(GameObject.Find("MainContext/WorldContainer/TownContext/TownView"));
					GameObject table = GameObject.Find("MainContext/ContentContainer/HomeContext/HomeView/DailyRewardTable");
					Assert.True(table.transform.childCount > 0);
				}
			}
			finally
			{
				// Destroying the roots ends the contexts, so later tests start from an empty world.
				foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(x => x.parent == null))
				{
					UnityEngine.Object.Destroy(root.gameObject);
				}
				Engine.Step();
				Directory.Delete(work, true);
			}
		}

		private static GameObject RunUntil(Func<GameObject> found, float seconds)
		{
			for (float waited = 0f; waited < seconds; waited += Engine.FrameStep)
			{
				GameObject go = found();
				if (go != null)
				{
					return go;
				}
				Engine.Step();
			}
			return null;
		}

		private static void CopyFolder(string from, string to)
		{
			foreach (string file in Directory.EnumerateFiles(from, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(to, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
		}
	}
}
