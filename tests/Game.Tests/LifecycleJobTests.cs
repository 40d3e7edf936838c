using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.local_notifications;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The jobs beside the screens: reminders scheduled on pause and cancelled on resume, the
	/// metadata refresh after a long pause with the data and client update popups it brings up,
	/// memory warnings and quality profiling, and the link of a signed-in Google Play account.
	/// </summary>
	public class LifecycleJobTests : GameTestBase
	{
		private const string ClientUpdated = Popups + "ClientUpdatedPopupView_Container/ClientUpdatedPopupView(Clone)/";
		private const string LinkPopup = Popups + "LinkGameCenter_Container/LinkGameCenterPopupView(Clone)/";

		/// <summary>
		/// Pauses and resumes the app as the engine does, as if the pause had lasted that long.
		/// </summary>
		private static void PauseAndResume(double minutes)
		{
			var appDelegate = UnityEngine.Object.FindObjectOfType<UnityAppDelegate>();
			Engine.SetPaused(true);
			FieldInfo timePaused = typeof(UnityAppDelegate).GetField("_timePaused", BindingFlags.Instance | BindingFlags.NonPublic);
			timePaused.SetValue(appDelegate, DateTime.Now.AddMinutes(-minutes));
			Engine.SetPaused(false);
			Engine.RunFor(2f);
		}

		private static LocalNotificationSetting SavedReminders()
		{
			var saved = new LocalNotificationSettings();
			saved.LoadPersistentSettingsJson();
			return saved.Settings;
		}

		[Fact]
		public void PauseSchedulesRemindersAndALongPauseRefreshesTheDataAndAsksForANewClient()
		{
			StartToHome();
			Engine.RunFor(10f);
			// At the player's 30 frames a second the quality stays; signed out, nothing is linked.
			Assert.Equal(string.Empty, AppSettings.Instance.Settings.DeviceQualitySetting);
			Assert.Null(GameObject.Find(LinkPopup));

			// Pausing schedules the energy reminder (12 energy short, full in an hour at 0.2 a
			// minute); resuming cancels it.
			AndroidJavaObject.Calls.Clear();
			Engine.SetPaused(true);
			Assert.Single(AndroidJavaObject.Calls, x => x.EndsWith(".ScheduleNotification"));
			int fireAt = Assert.Single(SavedReminders().ScheduledNotificationTimestamps);
			Assert.InRange(fireAt - (int)MmDateTime.Now.SecondsSinceEpoch(), 3590, 3610);

			// New static data on the server: a short pause does not ask for it, a long one does.
			File.WriteAllText(Path.Combine(Engine.AssetsRoot, "Data", "zz_new_data.sql"), "UPDATE game_prop SET value = '3' WHERE name = 'local_notifications_per_day';");
			Engine.SetPaused(false);
			Engine.RunFor(2f);
			Assert.Contains(AndroidJavaObject.Calls, x => x.EndsWith(".CancelAllLocalNotifications"));
			Assert.Empty(SavedReminders().ScheduledNotificationTimestamps);
			PauseAndResume(4);
			Assert.Null(GameObject.Find(GameUpdatedReload));
			PauseAndResume(6);
			_startupComplete = false;
			Tap(GameUpdatedReload);
			Assert.True(RunUntil(() => _startupComplete, 120f));
			Assert.Equal(_server.StaticData.Version, StaticDataModel.Instance.Version);
			Assert.Equal(3, mastermind.hol.gamedata.models.property.StaticGameProp.LocalNotificationsPerDay);

			// The server asks for a newer client than the build's 1.0.0: the store page opens.
			_server.State.Server["and_bundle_short_version"] = "1.0.1";
			PauseAndResume(6);
			Tap(ClientUpdated + "Button");
			Assert.Contains("https://play.google.com/store/apps/details?id=com.example.game", Application.OpenedUrls);
		}

		[Fact]
		public void MemoryWarningFlushesTheCacheAndALowFrameRateDropsTheQuality()
		{
			Engine.FrameStep = 0.1f;
			try
			{
				StartToHome();
				Engine.RunFor(12f);
				Assert.Equal(QualitySettingsLevel.Fastest, AppSettings.Instance.Settings.DeviceQualitySetting);
				Assert.Equal(0, QualitySettings.GetQualityLevel());
			}
			finally
			{
				Engine.FrameStep = 1f / 30f;
			}

			var assetLoader = Signal<IAssetLoader>();
			bool flushed = false;
			assetLoader.CacheFlushed += (sender, args) => flushed = true;
			MMBridge.Instance.MessageFromiOS(MMBridgeMessage.MEMORY_WARNING);
			Engine.RunFor(3f);
			Assert.True(flushed);
		}

		[Fact]
		public void ANewAssetReleaseIsDownloadedAndCheckedAndAFailedDownloadFallsBackToTheEmbeddedCopy()
		{
			// A release build (no manifest among its resources) against assets release 7.
			Start(beforeStart: assets =>
			{
				File.Delete(Path.Combine(assets, "Resources", "bundles", "manifest.json"));
				_server.State.Server["and_assets_version"] = "7";
			});
			Assert.True(RunUntilStartupComplete());
			Assert.Equal((string)_server.GameMetadata()["and_assets_version"], AssetLoader.ManifestVersion);
			string downloaded = Path.Combine(AssetLoader.WWWBundlesPath, "manifest.tar.gz");
			byte[] archive = File.ReadAllBytes(downloaded);

			// Release 8: the next answer brings the manifest update, downloaded and checked.
			File.Delete(downloaded);
			_server.State.Server["and_assets_version"] = "8";
			PauseAndResume(6);
			Assert.Equal((string)_server.GameMetadata()["and_assets_version"], AssetLoader.ManifestVersion);
			Assert.Equal(archive, File.ReadAllBytes(downloaded));

			// Release 9 with the asset host down: the embedded copy, an older packing, is read unchecked.
			File.Delete(downloaded);
			string embedded = Path.Combine(AssetLoader.StreamingAssetsBundlesPath, "manifest.tar.gz");
			Directory.CreateDirectory(AssetLoader.StreamingAssetsBundlesPath);
			using (var output = new GZipStream(File.Create(embedded), CompressionLevel.NoCompression))
			using (var input = new GZipStream(new MemoryStream(archive), CompressionMode.Decompress))
			{
				input.CopyTo(output);
			}
			AppSettings.Instance.Settings.DisableManifestDownload = false;
			AppSettings.Instance.Settings.AssetUrl[0] = "http://127.0.0.1:9";
			_server.State.Server["and_assets_version"] = "9";
			PauseAndResume(6);
			Assert.True(AssetLoader.SkipMd5);
			Assert.False(File.Exists(downloaded));
			Assert.StartsWith("9-", AssetLoader.ManifestVersion);
			AssetLoader.SkipMd5 = false;
			File.Delete(embedded);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ASignedInAccountOfAnotherPlayerOffersTheLink(bool link)
		{
			Start();
			AndroidJavaObject.SignInForTest("gp-2001", "Brenna");
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			Assert.Equal("This Google Play account plays [WOLF] Brenna (level 14). Switch to that game on this device?", Label(LinkPopup + "PlayerLabel"));

			_startupComplete = false;
			Tap(LinkPopup + (link ? "LinkButton" : "CancelButton"));
			Assert.Null(GameObject.Find(LinkPopup));
			Assert.Equal("gp-2001", (string)_server.State.User["google_play_id"]);
			Assert.Equal(link, (bool)_server.State.User["use_default_device"]);
			Assert.Equal(link, RunUntil(() => _startupComplete, 30f));
		}
	}
}
