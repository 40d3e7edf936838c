// Stand-in for the Unity engine (headless): AndroidJavaObject/AndroidJavaClass, the bridge to the
// Android activity. There is no Java VM on this machine: the stand-in records each call in Calls
// and answers with the return type's default value, so the game's Android paths run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> Calls = new List<string>();

		private readonly string _className;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Calls.Add(_className + "." + methodName);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return default(ReturnType);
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
