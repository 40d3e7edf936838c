// Stand-in for the Unity engine (headless): AndroidJavaObject/AndroidJavaClass, the bridge to the
// Android activity. There is no Java VM on this machine: the stand-in records each call in Calls
// and answers with the return type's default value, so the game's Android paths run. The activity's
// own answers: BundleShortVersion and BundleVersion are the build's versions ("BundleShortVersion",
// "BundleVersion" in Resources/settings.json); the Google Play sign-in reports no signed-in account
// ("IsAuthenticated" is false) unless a test's own call SignInForTest signs one in, "Logout" signs it
// out, and AuthenticatePlayer answers the MMThirdPartyLoginBridge object next frame, as the
// activity's UnitySendMessage would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> Calls = new List<string>();

		private static string s_SignedInPlayer;

		private readonly string _className;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
		}

		/// <summary>
		/// For tests only: signs a Google Play account in, until Logout or the next Engine.Initialize.
		/// </summary>
		public static void SignInForTest(string playerId = "gp-test", string alias = "Tester")
		{
			s_SignedInPlayer = JsonSerializer.Serialize(new Dictionary<string, string> { ["playerID"] = playerId, ["alias"] = alias });
		}

		internal static void Reset() { s_SignedInPlayer = null; }

		public void Call(string methodName, params object[] args)
		{
			Calls.Add(_className + "." + methodName);
			if (methodName == "Logout") s_SignedInPlayer = null;
			if (methodName != "AuthenticatePlayer") return;
			bool attemptLogin = args.Length > 0 && (bool)args[0];
			if (s_SignedInPlayer != null) Engine.SendMessage("MMThirdPartyLoginBridge", "PlayerAuthenticated", s_SignedInPlayer);
			else Engine.SendMessage("MMThirdPartyLoginBridge", attemptLogin ? "PlayerAuthCanceled" : "PlayerAuthenticated", "");
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Call(methodName, args);
			object answer = null;
			if (methodName == "BundleShortVersion" || methodName == "BundleVersion") answer = BuildSetting(methodName);
			else if (methodName == "IsAuthenticated") answer = s_SignedInPlayer != null;
			return answer is ReturnType value ? value : default(ReturnType);
		}

		private static string BuildSetting(string name)
		{
			string path = Path.Combine(Engine.AssetsRoot ?? "", "Resources", "settings.json");
			if (!File.Exists(path)) return null;
			using (var settings = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
			{
				return settings.RootElement.TryGetProperty(name, out var value) ? value.GetString() : null;
			}
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Calls.Add(_className + "." + fieldName);
			if (typeof(FieldType) == typeof(AndroidJavaObject))
			{
				return (FieldType)(object)new AndroidJavaObject(_className + "." + fieldName);
			}
			return default(FieldType);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
