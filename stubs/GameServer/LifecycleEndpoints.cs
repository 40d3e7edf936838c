// Stand-in for the game's server: the devices of a third-party account, and the asset host.
// user/get-all-devices answers the users (devices) linked to the account: this device's user when it
// is linked, and the other players' devices, plain seeded data (stubs/GameServer/lifecycle.json).
// assets/<group>/<version>/manifest.tar.gz (the settings' AssetUrl) serves the asset manifest of the
// release the metadata names: a .tar.gz of the listing 001_Assets/Resources/bundles/manifest.json.
// The metadata's assets version is the seed's release and the archive's MD5 ("7-<md5>"); the
// release "bundle" names the manifest built into the game's resources and carries no MD5.
using System;
using System.Formats.Tar;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class LifecycleEndpoints
	{
		private static readonly Lazy<JArray> Devices = new Lazy<JArray>(() =>
			(JArray)GameServer.Seed("lifecycle.json")["devices"]);

		private static readonly Lazy<byte[]> Manifest = new Lazy<byte[]>(() =>
		{
			string listing = Path.Combine(GameServer.RepositoryRoot, "001_Assets", "Resources", "bundles", "manifest.json");
			using (var archive = new MemoryStream())
			{
				using (var gzip = new GZipStream(archive, CompressionLevel.Optimal, true))
				using (var tar = new TarWriter(gzip))
				{
					tar.WriteEntry(new UstarTarEntry(TarEntryType.RegularFile, "manifest.json") { DataStream = new MemoryStream(File.ReadAllBytes(listing)), ModificationTime = DateTimeOffset.UnixEpoch });
				}

				return archive.ToArray();
			}
		});

		public static void Register(GameServer server)
		{
			server.Route("user/get-all-devices", request => GetAllDevices(server.State, request));
			server.Route("assets/*", request =>
			{
				string[] path = request.Tail.Split('/');
				return path.Length >= 2 && path[path.Length - 1] == "manifest.tar.gz" && path[path.Length - 2] == AssetsVersion((string)server.State.Server["and_assets_version"])
					? Reply.Bytes(Manifest.Value)
					: Reply.NotFound("no asset " + request.Tail);
			});
		}

		public static string AssetsVersion(string release)
		{
			return release == null || release == "bundle" ? release : release + "-" + Convert.ToHexString(MD5.HashData(Manifest.Value)).ToLowerInvariant();
		}

		/// <summary>
		/// params: the third-party player id, the login type ("googleplay", "gamecenter").
		/// </summary>
		private static Reply GetAllDevices(PlayerState state, Request request)
		{
			string field = Endpoints.ThirdPartyField(request.StringParam(1));
			var users = new JArray();
			if (field != null && request.StringParam(0) != null)
			{
				foreach (JObject user in new[] { state.Model("user") }.Concat(Devices.Value.OfType<JObject>()).Where(x => (string)x[field] == request.StringParam(0)))
				{
					var model = new JObject { ["client_type"] = "user" };
					model.Merge(user);
					users.Add(model);
				}
			}

			return Reply.Results(new JObject { ["client_type"] = "user_list", ["users"] = users });
		}
	}
}
