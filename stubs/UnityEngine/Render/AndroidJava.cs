// Stand-in for the Unity engine (headless): AndroidJavaObject/AndroidJavaClass, the bridge to the
// Android activity. There is no Java VM on this machine: the stand-in records each call in Calls
// and answers with the return type's default value, so the game's Android paths run. The
// activity's Google Play sign-in reports no signed-in account ("IsAuthenticated" is false) unless
// a test's own call SignInForTest signs one in; "Logout" signs it out. The installed build's short
// version ("BundleShortVersion") is 1.0.0, the version the seeded server asks for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> Calls = new List<string>();

		private static bool _signedIn;

		private readonly string _className;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
		}

		/// <summary>For tests only: a Google Play account is signed in.</summary>
		public static void SignInForTest()
		{
			_signedIn = true;
		}

		public void Call(string methodName, params object[] args)
		{
			Calls.Add(_className + "." + methodName);
			if (methodName == "Logout")
			{
				_signedIn = false;
			}
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Call(methodName, args);
			if (methodName == "BundleShortVersion")
			{
				return (ReturnType)(object)"1.0.0";
			}
			return methodName == "IsAuthenticated" ? (ReturnType)(object)_signedIn : default(ReturnType);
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
