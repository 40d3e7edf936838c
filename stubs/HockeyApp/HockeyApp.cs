// Stand-in for the HockeyApp crash-reporting plugin for Unity (HockeyAppAndroid, HockeyAppIOS, the
// bases of the project's MMHockeyAppAndroid/IOS): records what is called and does nothing else.
// As off a device, nothing starts a crash manager or sends logs by itself; the hooks the project
// overrides stay callable, and the base upload only records the files it was given.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What both platform bases have: the hooks the project overrides and the recorded calls.
/// </summary>
public abstract class HockeyAppBase : MonoBehaviour
{
	/// <summary>The calls made to the base, in order, e.g. "SendLogs 2".</summary>
	public static readonly List<string> Calls = new List<string>();

	// The plugin's own settings are not kept; the project's subclass supplies them.
	protected virtual string DescriptionForSessionCrash()
	{
		return "";
	}

	protected virtual string UserIdForSessionCrash()
	{
		return "";
	}

	protected virtual string AppID()
	{
		return "";
	}

	protected virtual IEnumerator SendLogs(List<string> logs)
	{
		Calls.Add("SendLogs " + (logs == null ? 0 : logs.Count));
		return new object[0].GetEnumerator();
	}
}

public class HockeyAppAndroid : HockeyAppBase
{
	protected virtual void StartCrashManager(string urlString, string appID, bool updateManagerEnabled, bool autoSendEnabled)
	{
		Calls.Add("StartCrashManager " + appID);
	}

	protected virtual string PackageName()
	{
		return "";
	}
}

public class HockeyAppIOS : HockeyAppBase
{
	protected virtual string Secret()
	{
		return "";
	}
}
