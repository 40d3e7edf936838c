// Stand-in for the game's server: an HTTP server on 127.0.0.1 answering the endpoints the client's
// server commands call. Each endpoint is one entry of a table of path → handler (see Endpoints.cs);
// later endpoints are added to that table the same way. A command request is a POST of
// {"params":[...]} signed with HMAC-SHA1 of its bytes in the "HoL-Token" header (the key is the
// shipped "key_hmac" resource); its answer is the command response envelope
//   {"client_type":"command_response","id":"7","success":true,"error":null,"retry_request":false,
//    "result_objects":[{"client_type":"player",...}, ..., {"client_type":"game_metadata",...}]}
// with the changed models computed from the request and the player's state, and the game metadata
// last, as every answer carries it (the client checks it for out-of-date data on each response).
// The client may put a server name from the picker's list before the path ("/local/player/login");
// repeated slashes are ignored.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	/// <summary>
	/// One request as a handler sees it: its path without the server name, the part after a
	/// "prefix/*" route, and the command's parameters.
	/// </summary>
	public sealed class Request
	{
		public string Path;
		public string Tail;
		public JArray Params;

		public int IntParam(int index)
		{
			return Params.Count > index && Params[index].Type != JTokenType.Null ? Params[index].Value<int>() : 0;
		}

		public string StringParam(int index)
		{
			return Params.Count > index && Params[index].Type != JTokenType.Null ? Params[index].Value<string>() : null;
		}

		public bool BoolParam(int index)
		{
			return Params.Count > index && Params[index].Type != JTokenType.Null && Params[index].Value<bool>();
		}
	}

	/// <summary>
	/// A handler's answer: a command response (result objects or an error code), or a plain body.
	/// </summary>
	public sealed class Reply
	{
		public int Status = 200;
		public string ContentType = "application/json";
		public byte[] Body;
		public List<JObject> ResultObjects;
		public string Error;

		public static Reply Results(params JObject[] resultObjects)
		{
			return new Reply { ResultObjects = resultObjects.ToList() };
		}

		public static Reply Failed(string errorCode)
		{
			return new Reply { ResultObjects = new List<JObject>(), Error = errorCode };
		}

		/// <summary>
		/// The {"success": ..., "output": ...} shape of the clientutil endpoints.
		/// </summary>
		public static Reply Output(JToken output)
		{
			return Json(new JObject { ["success"] = true, ["output"] = output });
		}

		public static Reply Json(JToken json)
		{
			return new Reply { Body = Encoding.UTF8.GetBytes(json.ToString(Formatting.None)) };
		}

		public static Reply Bytes(byte[] bytes)
		{
			return new Reply { Body = bytes, ContentType = "application/octet-stream" };
		}

		public static Reply NotFound(string message)
		{
			return new Reply { Status = 404, ContentType = "text/plain", Body = Encoding.UTF8.GetBytes(message) };
		}
	}

	public sealed class GameServer : IDisposable
	{
		public delegate Reply Handler(Request request);

		private readonly Dictionary<string, Handler> _routes = new Dictionary<string, Handler>(StringComparer.Ordinal);
		private readonly HttpListener _listener = new HttpListener();
		private readonly object _lock = new object();
		private readonly byte[] _hmacKey;
		private int _requestCount;

		public int Port { get; private set; }
		public PlayerState State { get; private set; }
		public StaticData StaticData { get; private set; }

		/// <summary>
		/// The client's log messages (clientutil/log-msg, batch-log-msg), oldest first.
		/// </summary>
		public List<JToken> ClientLog { get; private set; }

		public string Url
		{
			get { return "http://127.0.0.1:" + Port; }
		}

		/// <summary>
		/// The repository this program was built from (where 001_Assets and stubs are).
		/// </summary>
		public static string RepositoryRoot
		{
			get
			{
				return typeof(GameServer).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
					.First(x => x.Key == "RepositoryRoot").Value;
			}
		}

		/// <summary>
		/// An area's seed, the JSON file of that name beside the server's code.
		/// </summary>
		public static JObject Seed(string name)
		{
			return JObject.Parse(File.ReadAllText(Path.Combine(RepositoryRoot, "stubs", "GameServer", name)));
		}

		/// <summary>
		/// Starts the server and returns once it listens. port: null for the port of the first
		/// ServerUrl in the settings, 0 for a free port. settingsPath: the shipped settings
		/// (default 001_Assets/Resources/settings.json; key_hmac is read beside it). playerPath:
		/// the player's seed (default stubs/GameServer/player.json). staticSqlPath: the static data
		/// SQL (default 001_Assets/Data/static_data.sql).
		/// </summary>
		public static GameServer Start(int? port = null, string settingsPath = null, string playerPath = null, string staticSqlPath = null)
		{
			string root = RepositoryRoot;
			settingsPath = settingsPath ?? Path.Combine(root, "001_Assets", "Resources", "settings.json");
			playerPath = playerPath ?? Path.Combine(root, "stubs", "GameServer", "player.json");
			staticSqlPath = staticSqlPath ?? Path.Combine(root, "001_Assets", "Data", "static_data.sql");

			if (port == null)
			{
				var settings = JObject.Parse(File.ReadAllText(settingsPath));
				port = new Uri((string)settings["ServerUrl"][0]["Url"]).Port;
			}
			else if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}

			// The key is the text of the resource as the client reads it, as UTF-8 bytes.
			string keyPath = Directory.EnumerateFiles(Path.GetDirectoryName(Path.GetFullPath(settingsPath)), "key_hmac.*").FirstOrDefault(x => !x.EndsWith(".meta"));
			byte[] key = keyPath == null ? null : Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(File.ReadAllBytes(keyPath)));
			var server = new GameServer(port.Value, key, playerPath, staticSqlPath);
			Endpoints.Register(server);
			server.Listen();
			return server;
		}

		private GameServer(int port, byte[] hmacKey, string playerPath, string staticSqlPath)
		{
			Port = port;
			_hmacKey = hmacKey;
			StaticData = new StaticData(staticSqlPath);
			State = new PlayerState(playerPath, StaticData);
			ClientLog = new List<JToken>();
		}

		/// <summary>
		/// Adds an endpoint. A path ending in "/*" also answers every longer path under it, whose
		/// rest the handler finds in Request.Tail.
		/// </summary>
		public void Route(string path, Handler handler)
		{
			_routes[path] = handler;
		}

		/// <summary>
		/// The game metadata as this server reports it: the static data version it serves (built
		/// again if its SQL changed) and the versions named in the seed's "server" section (an assets
		/// release with its manifest's MD5).
		/// </summary>
		public JObject GameMetadata()
		{
			StaticData.Refresh();
			JObject server = State.Server;
			return new JObject
			{
				["client_type"] = "game_metadata",
				["static_sqlite_version"] = StaticData.Version,
				["and_assets_version"] = LifecycleEndpoints.AssetsVersion((string)server["and_assets_version"]),
				["ios_assets_version"] = LifecycleEndpoints.AssetsVersion((string)server["ios_assets_version"]),
				["and_bundle_short_version"] = server["and_bundle_short_version"],
				["ios_bundle_short_version"] = server["ios_bundle_short_version"],
				["enable_all_iap_for_bundle_short_version"] = server["enable_all_iap_for_bundle_short_version"],
			};
		}

		private void Listen()
		{
			_listener.Prefixes.Add(Url + "/");
			_listener.Start();
			Task.Run(async () =>
			{
				while (_listener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = await _listener.GetContextAsync();
					}
					catch (Exception) when (!_listener.IsListening)
					{
						break;
					}
					catch (HttpListenerException)
					{
						continue;
					}

					try
					{
						Answer(context);
					}
					catch (Exception e)
					{
						Console.Error.WriteLine("GameServer: " + e);
						try
						{
							context.Response.StatusCode = 500;
							context.Response.Close();
						}
						catch (Exception)
						{
						}
					}
				}
			});
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerRequest httpRequest = context.Request;
			byte[] body;
			using (var memory = new MemoryStream())
			{
				httpRequest.InputStream.CopyTo(memory);
				body = memory.ToArray();
			}

			Reply reply;
			lock (_lock)
			{
				reply = Dispatch(httpRequest, body);
				if (reply.ResultObjects != null)
				{
					reply.Body = Encoding.UTF8.GetBytes(Envelope(reply).ToString(Formatting.None));
				}
			}

			Console.WriteLine("{0} {1} -> {2}{3}", httpRequest.HttpMethod, httpRequest.RawUrl, reply.Status, reply.Error != null ? " " + reply.Error : string.Empty);
			HttpListenerResponse response = context.Response;
			response.StatusCode = reply.Status;
			response.ContentType = reply.ContentType;
			response.ContentLength64 = reply.Body.Length;
			response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
			response.Close();
		}

		private Reply Dispatch(HttpListenerRequest httpRequest, byte[] body)
		{
			List<string> segments = httpRequest.Url.AbsolutePath.Split('/')
				.Where(x => x.Length > 0).Select(Uri.UnescapeDataString).ToList();
			if (segments.Count > 1 && State.ServerNames.Contains(segments[0]))
			{
				segments.RemoveAt(0);
			}

			var request = new Request { Path = string.Join("/", segments), Params = new JArray() };
			if (!_routes.TryGetValue(request.Path, out Handler handler))
			{
				for (int i = segments.Count - 1; i > 0 && handler == null; i--)
				{
					if (_routes.TryGetValue(string.Join("/", segments.Take(i)) + "/*", out handler))
					{
						request.Tail = string.Join("/", segments.Skip(i));
					}
				}
			}

			if (handler == null)
			{
				return Reply.NotFound("no endpoint " + request.Path);
			}

			if (httpRequest.HttpMethod == "POST")
			{
				if (_hmacKey != null)
				{
					string token = httpRequest.Headers["HoL-Token"];
					string expected;
					using (var hmac = new HMACSHA1(_hmacKey))
					{
						expected = Convert.ToBase64String(hmac.ComputeHash(body));
					}

					if (token != expected)
					{
						return Reply.Failed("INVALID_REQUEST");
					}
				}

				if (body.Length > 0)
				{
					try
					{
						request.Params = JObject.Parse(Encoding.UTF8.GetString(body))["params"] as JArray ?? new JArray();
					}
					catch (JsonReaderException)
					{
						return Reply.Failed("INVALID_REQUEST");
					}
				}
			}

			State.UseDevice(httpRequest.Headers["HoL-Device-Id"]);
			return handler(request);
		}

		private JObject Envelope(Reply reply)
		{
			var resultObjects = new JArray(reply.ResultObjects);
			if (reply.Error == null)
			{
				resultObjects.Add(GameMetadata());
			}

			return new JObject
			{
				["client_type"] = "command_response",
				["id"] = (++_requestCount).ToString(),
				["success"] = reply.Error == null,
				["error"] = reply.Error,
				["retry_request"] = false,
				["result_objects"] = resultObjects,
			};
		}

		public void Dispose()
		{
			if (_listener.IsListening)
			{
				_listener.Stop();
			}

			_listener.Close();
			StaticData.Dispose();
		}
	}
}
