using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.scripts.mastermind.hol.chat;
using GameServerStandIn;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.main;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// What the job tests share: the game started as the player starts it (scene main, the server
	/// picker, metadata, static data, login and the preloads) against the game server stand-in on a
	/// free loopback port, from a copy of the shipped resources, scene listings and static data; taps; and an
	/// empty world after each test.
	/// </summary>
	public abstract class GameTestBase : IDisposable
	{
		protected const string Popups = "MainContext/PopupManager/PopupContainer/";
		protected const string ServerPickerOk = Popups + "ServerPicker_Container/ServerPickerPopupView(Clone)/OkButton";
		protected const string GameUpdatedReload = Popups + "GameUpdatedPopupView_Container/GameUpdatedPopupView(Clone)/ReloadButton";

		private readonly string _work = Path.Combine(Path.GetTempPath(), "game-job-test-" + Guid.NewGuid().ToString("N"));
		protected GameServer _server;
		protected bool _startupComplete;

		/// <summary>
		/// Where the game keeps its saved files (the device's identifier among them).
		/// </summary>
		protected string DataPath
		{
			get { return Path.Combine(_work, "data"); }
		}

		/// <summary>
		/// Starts the server (unless the client is pointed elsewhere), builds scene main and taps OK
		/// on the server picker. staticSql: the test's own static data rows, run after the shipped
		/// data's files as an area's file is. beforeStart may change the assets copy and the server first.
		/// </summary>
		protected void Start(bool serverReachable = true, string staticSql = null, Action<string> beforeStart = null)
		{
			PassFetchThrottles();
			// The chat client lives for the app's run; each test starts the app afresh.
			typeof(MMPubnubClient).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(ChatManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			string repo = GameServer.RepositoryRoot;
			string assets = Path.Combine(_work, "assets");
			CopyFolder(Path.Combine(repo, "001_Assets", "Resources"), Path.Combine(assets, "Resources"));
			CopyFolder(Path.Combine(repo, "001_Assets", "Scenes"), Path.Combine(assets, "Scenes"));
			CopyFolder(Path.Combine(repo, "001_Assets", "Data"), Path.Combine(assets, "Data"));
			File.WriteAllText(Path.Combine(assets, "Data", "zz_test.sql"), staticSql ?? string.Empty);
			string settingsPath = Path.Combine(assets, "Resources", "settings.json");
			_server = GameServer.Start(0, settingsPath, null, Path.Combine(assets, "Data", "static_data.sql"));
			string url = serverReachable ? _server.Url : "http://127.0.0.1:9";
			var settings = JObject.Parse(File.ReadAllText(settingsPath));
			settings["ServerUrl"][0]["Url"] = url;
			settings["ServerPickerUrl"] = url;
			settings["AssetUrl"][0] = url + "/assets";
			File.WriteAllText(settingsPath, settings.ToString());
			beforeStart?.Invoke(assets);

			Engine.Initialize(assets, DataPath);
			Assert.True(Engine.LoadScene("main"));
			Engine.Step();
			Signal<StartupCompleteSignal>().AddListener(() => _startupComplete = true);
			GameObject ok = RunUntil(() => GameObject.Find(ServerPickerOk) != null, 30f) ? GameObject.Find(ServerPickerOk) : null;
			Assert.NotNull(ok);
			UICamera.SimulateTap(ok);
		}

		/// <summary>
		/// Runs until startup completes. Static data left loaded by an earlier test in this process
		/// is out of date against the server's, so the game asks to reload it first, and the
		/// reload is tapped as a player would.
		/// </summary>
		protected bool RunUntilStartupComplete()
		{
			RunUntil(() => _startupComplete || GameObject.Find(GameUpdatedReload) != null, 120f);
			if (!_startupComplete && GameObject.Find(GameUpdatedReload) != null)
			{
				// The popup's view meets its mediator when it starts, a frame after it appears.
				Engine.Step();
				UICamera.SimulateTap(GameObject.Find(GameUpdatedReload));
			}
			return RunUntil(() => _startupComplete, 120f);
		}

		/// <summary>
		/// Starts the game and runs it until home and town are up.
		/// </summary>
		protected void StartToHome()
		{
			Start();
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
		}

		/// <summary>
		/// Taps an object once it is there, then lets the game run a few seconds.
		/// </summary>
		protected static void Tap(string path)
		{
			Assert.True(RunUntil(() => GameObject.Find(path) != null, 30f), "no " + path);
			UICamera.SimulateTap(GameObject.Find(path));
			Engine.RunFor(3f);
		}

		/// <summary>
		/// Starts the game for the seeded player with some of its state changed before login.
		/// </summary>
		protected void StartAs(Action<JObject> change)
		{
			Start();
			change(_server.State.Player);
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
		}

		/// <summary>
		/// A label's text once the label is there.
		/// </summary>
		protected static string Label(string path)
		{
			Assert.True(RunUntil(() => GameObject.Find(path) != null, 30f), "no " + path);
			return GameObject.Find(path).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// Fills an input once it is there and submits it, then lets the game run a few seconds.
		/// </summary>
		protected static void Type(string path, string text)
		{
			Assert.True(RunUntil(() => GameObject.Find(path) != null, 30f), "no " + path);
			UIInput input = GameObject.Find(path).GetComponent<UIInput>();
			input.value = text;
			input.Submit();
			Engine.RunFor(3f);
		}

		protected static T Signal<T>()
		{
			return ((SignalContext)Context.firstContext).injectionBinder.GetInstance<T>();
		}

		protected static bool RunUntil(Func<bool> done, float seconds)
		{
			for (float waited = 0f; waited < seconds; waited += Engine.FrameStep)
			{
				if (done())
				{
					return true;
				}
				Engine.Step();
			}
			return done();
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

		/// <summary>
		/// Destroying the roots ends the contexts, so the next test starts from an empty world; the
		/// run kept in memory for resuming is dropped, so that a run entered in the same second by
		/// the next test is not taken for it.
		/// </summary>
		/// <summary>
		/// The game's requests throttled on the real clock (guild data, guild store, leaderboards,
		/// boss info …) keep the time of their last request in a static "_lastTime", which an earlier
		/// fetch in this process may have set (a new start of the app has them a day back): they are
		/// set back as if a day had passed.
		/// </summary>
		protected static void PassFetchThrottles()
		{
			foreach (FieldInfo lastTime in typeof(StartupCompleteSignal).Assembly.GetTypes()
				.Select(x => x.GetField("_lastTime", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
				.Where(x => x != null && x.FieldType == typeof(DateTime)))
			{
				lastTime.SetValue(null, DateTime.Now.AddDays(-1));
			}
		}

		public virtual void Dispose()
		{
			// The event models live for the app's run: they let go of this world's screens.
			MainEventManager.Initialize();
			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(x => x.parent == null))
			{
				UnityEngine.Object.Destroy(root.gameObject);
			}
			Engine.Step();
			mastermind.hol.battlesim.model.PersistentDungeonData.Instance.Clear();
			// The server's models the game holds go as they go when the app ends (the model object and
			// its listeners stay, for the next start in this process).
			foreach (PropertyInfo model in typeof(RemoteDataModel).GetProperties().Where(x => x.GetSetMethod(true) != null && !x.PropertyType.IsValueType))
			{
				model.SetValue(RemoteDataModel.Instance, null);
			}
			if (_server != null)
			{
				_server.Dispose();
			}
			Directory.Delete(_work, true);
		}
	}
}
