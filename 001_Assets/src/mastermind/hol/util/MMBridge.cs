/*
 * Bridges Unity code to the Android activity: native calls go through the current UnityPlayer
 * activity, fetched once and cached, and incoming messages trigger a memory-warning signal or a
 * crash-log upload. Awake stores the component as a static instance, which the static notification
 * methods rely on, so they fail before an MMBridge has woken.
 */
using System;
using System.Runtime.InteropServices;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.main;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using mastermind.hol.gamedata.models;

namespace mastermind.hol.util
{
	public class MMBridgeMessage
	{
		public const string MEMORY_WARNING = "handleMemoryWarning";

		public const string UPDATE_CRASH_DESCRIPTION = "updateCrashDescription";
	}
	public class MMBridge : MonoBehaviour
	{
		/// <summary>
		/// Read by Instance and the static notification calls; the last MMBridge to wake replaces
		/// it.
		/// </summary>
		private static MMBridge _instance;
		private const string LOCAL_BUNDLE_VERSION = "";
		private AndroidJavaObject _androidBridge;
		[DllImport ("__Internal")]
		private static extern void MessageToiOS (string message);
		[DllImport ("__Internal")]
		private static extern string BundleVersion();
		[DllImport ("__Internal")]
		private static extern string BundleShortVersion();
		[DllImport ("__Internal")]
		private static extern string MemoryReportBytes();
		[DllImport ("__Internal")]
		private static extern string SystemMemoryStatsReportBytes();
		[DllImport ("__Internal")]
		private static extern string AdvertiserId();
		[DllImport ("__Internal")]
		private static extern string VendorId();
		[DllImport ("__Internal")]
		private static extern void LocalNotificationSettings();
		[DllImport ("__Internal")]
		private static extern void ConfigureAppirater(string appId, Double daysUntilPrompt, Double usesUntilPrompt, Double timeBeforeReminding, bool debug);

		protected void Awake ()
		{
			_instance = this;
		}

		public AndroidJavaObject AndroidBridge ()
		{
			if (_androidBridge == null) {
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				_androidBridge = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}

			return _androidBridge;
		}


		public static MMBridge Instance
		{
			get{return _instance;}
		}

		public void SendMessageToiOS(string message)
		{
			// Forwards to the activity's MessageFromUnity method.
			AndroidBridge().Call("MessageFromUnity", message);
		}

		public string GetBundleVersion()
		{
			// Reports "local" when metadata names no static SQLite version or the literal "local";
			// with no metadata loaded it asks the native side.
			if (RemoteDataModel.Instance.GameMetadata != null) {
				if (RemoteDataModel.Instance.GameMetadata.StaticSqliteVersion == null
				   || RemoteDataModel.Instance.GameMetadata.StaticSqliteVersion == "local") {
					return "local";
				}
			}

			return AndroidBridge ().Call<string> ("BundleVersion");
		}

		public string GetBundleShortVersion()
		{
			return AndroidBridge().Call<string>("BundleShortVersion");
		}

		public string GetMemoryReportBytes()
		{
			// Both memory figures are Unity Profiler byte counts returned as strings.
			return Profiler.usedHeapSize.ToString();
		}

		public string GetSystemMemoryStatsReportBytes()
		{
			return Profiler.GetTotalReservedMemory().ToString();
		}

		public string GetAdvertiserId()
		{
			return AndroidBridge().Call<String>("AdvertiserId");
		}

		public string GetVendorId()
		{
			// Returns a fixed string rather than querying the device.
			return "idfv_editor";
		}

		public void TestCrash()
		{
			AndroidBridge().Call("TestCrash");
		}

		public void MessageFromiOS(String message)
		{
			switch(message)
			{
			case MMBridgeMessage.MEMORY_WARNING:
				// Only a SignalContext can supply the signal; any other first context makes the
				// warning a no-op.
				var signalContext = Context.firstContext as SignalContext;
				if(signalContext != null)
				{
					var lowMemory = signalContext.injectionBinder.GetInstance<MemoryWarningSignal>();
					lowMemory.Dispatch();
				}

				break;
			case MMBridgeMessage.UPDATE_CRASH_DESCRIPTION:
				string rollingLog = mastermind.core.util.Logger.RollingLog();
				AndroidBridge().Call("SetCrashDescription", rollingLog);
				break;
			default:
				// Unrecognised messages are only logged.
				Logger.Log("got message from iOS: {0}", message);
				break;
			}

		}

		/// <summary>
		/// Only logs; no native request is made.
		/// </summary>
		public static void RequestLocalNotificationSettings ()
		{
			Logger.Log("RequestLocalNotificationSettings for android");
		}

		public static void ScheduleNotification (int secondsFromNow, string text, string action, int badgeCount, string sound, string launchImage)
		{
			_instance.AndroidBridge().Call("ScheduleNotification", secondsFromNow, text, action, badgeCount, sound, launchImage);
		}

		public static void CancelAllNotifications ()
		{
			_instance.AndroidBridge().Call("CancelAllLocalNotifications");
		}

		public void ConfigAppirater(string appId, Double daysUntilPrompt, Double usesUntilPrompt, Double timeBeforeReminding, bool debug)
		{
			// Only logs the app id; nothing is sent to the native side.
			Logger.Log("MMBridge: ConfigureAppirater with appId: {0}", appId);
		}
	}
}
