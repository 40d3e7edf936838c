/*
 * Sends one claim command through the client's request pipeline without loading the game scene.
 * The constructor boots the engine with a temporary data folder and loads a small static data set.
 * It then starts an HttpListener on a free loopback port, points AppSettings at it, and builds the
 * few components a request needs. Claim loads a queue of replies and sends the command. Serve, on
 * a background task, answers each request from that queue, records its path and body, and checks
 * its signature header. The lists are shared between the test thread and Serve, so every access to
 * them goes under the lock on _requests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.popups;
using GameServerStandIn;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.popups;
using mastermind.hol.util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A claim request (ClaimQuestRewardsServerCommand) through the game's request layer against
	/// a loopback listener that answers the responses each test gives, in the server's JSON:
	/// the model update, the error, retry and data-reload paths.
	/// </summary>
	public class ServerResponseTests : IDisposable
	{
		/// <summary>
		/// The static data version loaded for the tests. A reply that names any other version takes
		/// the reload path.
		/// </summary>
		private const string DataVersion = "rules-responses";
		/// <summary>
		/// Every reply starts with this metadata, and its "local" version is not treated as newer,
		/// so ordinary replies never ask for a reload.
		/// </summary>
		private const string Metadata = "{\"client_type\": \"game_metadata\", \"static_sqlite_version\": \"local\"}";

		/// <summary>
		/// A temporary folder for each test instance, deleted in Dispose.
		/// </summary>
		private readonly string _data = Path.Combine(Path.GetTempPath(), "response-test-" + Guid.NewGuid().ToString("N"));
		private readonly HttpListener _listener = new HttpListener();
		/// <summary>
		/// Replies are served in order. Once requests outnumber them, the last reply is reused.
		/// </summary>
		private readonly List<string> _replies = new List<string>();
		private readonly List<KeyValuePair<string, string>> _requests = new List<KeyValuePair<string, string>>();
		private readonly PopupManager _popups;
		/// <summary>
		/// Starts true and is ANDed with each request's signature check, so a single bad request
		/// leaves it false.
		/// </summary>
		private bool _signed = true;
		/// <summary>
		/// Counts callbacks across claims. Claim compares it against its own starting value.
		/// </summary>
		private int _callbacks;
		private bool _success;
		private List<IRemoteModel> _results;

		public ServerResponseTests()
		{
			Engine.Initialize(Path.Combine(GameServer.RepositoryRoot, "001_Assets"), _data);
			// Every goal the replies name is in the static data, as it is with the real server.
			StaticRows.Load(DataVersion, "goal(id INTEGER, requirement_quantity INTEGER)", "goal|1|1", "goal|2|1",
				"game_prop(id INTEGER, name TEXT, value TEXT)", "game_prop|1|energy_regen_per_minute|0.2");

			// Binding to port 0 lets the OS choose a free port. The probe is stopped so the
			// HttpListener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			_listener.Prefixes.Add(url + "/");
			_listener.Start();
			// Runs until the listener stops and is never awaited.
			Task.Run(Serve);
			// The request layer reads its server URL from AppSettings.
			AppSettings.Instance.Settings = new AppSetting { ServerUrl = new List<ServerConfig> { new ServerConfig { Url = url } } };

			// The parts of scene main a request uses: the request helper, the native bridge and
			// the popup manager.
			var shared = new GameObject("SharedComponents");
			shared.AddComponent<UnityServerRequest>();
			shared.AddComponent<MMBridge>();
			_popups = shared.AddComponent<PopupManager>();
			_popups.PopupContainer = new GameObject("PopupContainer");
			_popups.PopupContainer.transform.parent = shared.transform;
			_popups.InputBlocker = new GameObject("InputBlocker").AddComponent<UIPanel>();
			_popups.InputBlocker.transform.parent = shared.transform;
			// Set explicitly so the popups the request code opens land in this manager.
			PopupManager.Instance = _popups;
		}

		/// <summary>
		/// Answers each request with the next reply; the last one repeats.
		/// </summary>
		private void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					// GetContext blocks. When Dispose stops the listener it throws, and that ends
					// the loop.
					context = _listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				string reply;
				lock (_requests)
				{
					_requests.Add(new KeyValuePair<string, string>(context.Request.Url.AbsolutePath, body));
					// Each request's HoL-Token header must equal the Base64 HMAC-SHA1 of its body
					// under the key file.
					_signed &= context.Request.Headers["HoL-Token"] == Sign(body);
					// With replies [retry, retry, ok], requests 1 to 3 get indexes 0 to 2. A
					// fourth request would get index 2 again, because Math.Min keeps the index in
					// range.
					reply = _replies[Math.Min(_requests.Count, _replies.Count) - 1];
				}
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		private static string Sign(string body)
		{
			// Signs with the key file from the game's asset Resources folder.
			string key = File.ReadAllText(Path.Combine(GameServer.RepositoryRoot, "001_Assets", "Resources", "key_hmac.txt"));
			using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(body)));
			}
		}

		/// <summary>
		/// Sends a claim of goal 2 with the given replies and runs until its callback.
		/// </summary>
		private bool Claim(params string[] replies)
		{
			// Filling the list under the lock keeps Serve from reading a half-filled reply list.
			lock (_requests)
			{
				_replies.Clear();
				_replies.AddRange(replies);
				_requests.Clear();
			}
			int before = _callbacks;
			// Claims goal 2. The callback records success and the parsed result objects.
			new ClaimQuestRewardsServerCommand((success, results, flashInfo) =>
			{
				_callbacks++;
				_success = success;
				_results = results;
			}, 2).StartRequest();
			// Waits at most 300 frames for the callback, then steps two more so popups and model
			// events settle. It returns false when no callback came, as in the reload case.
			for (int frame = 0; frame < 300 && _callbacks == before; frame++)
			{
				Engine.Step();
			}
			Engine.Step(2);
			return _callbacks > before;
		}

		private static string Reply(bool success, string results, string error = null, bool retry = false)
		{
			// Puts the metadata first, then the given results, adding the comma only when results
			// is not empty. Reply(false, "", "E") gives success false, error "E", retry false and
			// only the metadata object.
			return "{\"client_type\": \"command_response\", \"success\": " + (success ? "true" : "false") + ", \"error\": " + (error == null ? "null" : "\"" + error + "\"")
				+ ", \"retry_request\": " + (retry ? "true" : "false") + ", \"result_objects\": [" + Metadata + (results.Length > 0 ? ", " + results : "") + "]}";
		}

		private GameObject Popup(string container)
		{
			// Looks for a container by name directly under the popup container, and gives null
			// when there is none.
			Transform found = _popups.PopupContainer.transform.Find(container);
			return found != null ? found.gameObject : null;
		}

		[Fact]
		public void ResultObjectsTakeTheirPlaceInTheModelAndUnknownTypesAreLeftOut()
		{
			// The first claim fills the goal list with goals 1 and 2 and sets a player.
			Assert.True(Claim(Reply(true, "{\"client_type\": \"player_goal_list\", \"goals\": [{\"static_goal_id\": 1, \"target_quantity\": 4}, {\"static_goal_id\": 2, \"target_quantity\": 1}]},"
				+ " {\"client_type\": \"player\", \"player_name\": \"Ana\", \"soft_currency\": 100}")));
			// The request goes to the claim path, and the goal id is its only param.
			Assert.Equal("/player/claim-goal-reward", _requests[0].Key);
			Assert.Equal("{\"params\":[2]}", _requests[0].Value);
			Assert.True(_signed);
			// Goal 1 is kept by reference to prove the next update does not replace it.
			PlayerGoal other = RemoteDataModel.Instance.PlayerGoalList.Goals[0];
			int goalEvents = 0;
			PropertyChangedEventHandler counter = (sender, args) => goalEvents++;
			RemoteDataModel.Instance.PlayerGoalListChanged += counter;
			try
			{
				Assert.True(Claim(Reply(true, "{\"client_type\": \"player_goal\", \"static_goal_id\": 2, \"target_quantity\": 1, \"reward_claimed\": true},"
					+ " {\"client_type\": \"player\", \"player_name\": \"Ana\", \"soft_currency\": 150}, {\"client_type\": \"no_such_model\", \"soft_currency\": 9}")));
			}
			finally
			{
				// Removed in finally so a failed claim does not leave a handler on the shared
				// model.
				RemoteDataModel.Instance.PlayerGoalListChanged -= counter;
			}

			// The claimed goal replaces its own entry in place; the other goal stays as it was.
			Assert.True(_success);
			List<PlayerGoal> goals = RemoteDataModel.Instance.PlayerGoalList.Goals;
			Assert.Equal(new[] { 1, 2 }, goals.Select(x => x.StaticGoalId));
			Assert.Same(other, goals[0]);
			Assert.True(goals[1].RewardClaimed);
			// The one replaced goal raises exactly one PlayerGoalListChanged.
			Assert.Equal(1, goalEvents);
			Assert.Equal(150, RemoteDataModel.Instance.Player.SoftCurrency);
			// The unknown type still comes back last in the results, as a plain RemoteModel that
			// fills no model.
			IRemoteModel unknown = _results.Last();
			Assert.Equal("no_such_model", unknown.ClientType);
			Assert.Equal(typeof(RemoteModel), unknown.GetType());
			// Input is enabled again once the request has completed.
			Assert.True(_popups.InputEnabled);
		}

		[Fact]
		public void FailedResponseLeavesTheModelAndShowsTheErrorOrTheRefillPopup()
		{
			// A successful reply first sets up a player with 1 energy out of 10.
			Assert.True(Claim(Reply(true, "{\"client_type\": \"player\", \"soft_currency\": 100, \"energy\": 1, \"total_energy\": 10}")));
			var player = RemoteDataModel.Instance.Player;

			Assert.True(Claim(Reply(false, "{\"client_type\": \"player\", \"soft_currency\": 999}", "GOAL_NOT_COMPLETE")));
			Assert.False(_success);
			// The failed reply's player object is not applied, so the same instance remains.
			Assert.Same(player, RemoteDataModel.Instance.Player);
			GameObject error = Popup("Error_Container");
			Assert.NotNull(error);
			// The popup body begins with the server's error code followed by a newline.
			Assert.StartsWith("GOAL_NOT_COMPLETE\n", error.GetComponentInChildren<ErrorPopupView>(true).BodyLabel.text);
			Assert.True(_popups.InputEnabled);

			// Running out of a resource offers its refill instead.
			Assert.True(Claim(Reply(false, "", "not enough energy")));
			Assert.NotNull(Popup("RefillEnergy_Container").GetComponentInChildren<RefillEnergyPopupView>(true));
			// The energy error opens the refill popup rather than a second error, so only the
			// earlier Error_Container exists.
			Assert.Single(_popups.PopupContainer.transform.Cast<Transform>().Where(x => x.name == "Error_Container"));
		}

		[Fact]
		public void ServerAskingForARetryGetsTheSameRequestAgainAtMostFourTimes()
		{
			string retry = Reply(true, "", null, true);
			// Two retry replies and then a final one produce three identical requests. The
			// callback fires once, for the final reply.
			Assert.True(Claim(retry, retry, Reply(true, "{\"client_type\": \"player\", \"soft_currency\": 7}")));
			Assert.Equal(3, _requests.Count);
			Assert.All(_requests, x => Assert.Equal("{\"params\":[2]}", x.Value));
			Assert.Equal(7, RemoteDataModel.Instance.Player.SoftCurrency);

			int callbacks = _callbacks;
			// With only retry replies, five requests go out, the first plus four retries, and then
			// the callback runs once.
			Assert.True(Claim(retry));
			Assert.Equal(5, _requests.Count);
			Assert.Equal(callbacks + 1, _callbacks);
		}

		[Fact]
		public void StaticDataOlderThanTheServersAsksForAReloadInsteadOfCallingBack()
		{
			// {0} is replaced with Replace rather than string.Format, which would reject the JSON
			// braces.
			string metadata = "{\"client_type\": \"game_metadata\", \"static_sqlite_version\": \"{0}\"}";

			Assert.True(Claim(Reply(true, metadata.Replace("{0}", DataVersion))));
			Assert.Null(Popup("GameUpdatedPopupView_Container"));

			// For a newer server version the callback never runs, so Claim returns false and the
			// game-updated popup shows.
			Assert.False(Claim(Reply(true, metadata.Replace("{0}", "rules-v2"))));
			Assert.NotNull(Popup("GameUpdatedPopupView_Container").GetComponentInChildren<GameUpdatedPopupView>(true));
		}

		/// <summary>
		/// Destroying the roots leaves an empty world for the next test.
		/// </summary>
		public void Dispose()
		{
			// Collects every root Transform. Destroy takes effect at the end of the frame, hence
			// the Step after the loop.
			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(x => x.parent == null))
			{
				UnityEngine.Object.Destroy(root.gameObject);
			}
			Engine.Step();
			PopupManager.Instance = null;
			// Stopping the listener ends Serve's loop. The temporary data folder is deleted last.
			_listener.Stop();
			Directory.Delete(_data, true);
		}
	}
}
