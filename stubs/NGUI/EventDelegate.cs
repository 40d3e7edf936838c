// Replacement for NGUI (headless): EventDelegate, the callback lists that NGUI controls run
// (UIButton.onClick, UIToggle.onChange, UIInput.onSubmit, tween onFinished ...). A delegate is
// either a callback added by code or, as a prefab saves it, a target component and the name of one
// of its public methods.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	/// <summary>A one-shot delegate is removed from its list after it has run once.</summary>
	public bool oneShot;

	public EventDelegate() { }
	// As NGUI does, a callback on a component is also kept as its target and method name, so that a
	// copy of the control (Instantiate) calls the same method.
	public EventDelegate(Callback call)
	{
		mCallback = call;
		mTarget = call == null ? null : call.Target as MonoBehaviour;
		mMethodName = mTarget == null ? null : call.Method.Name;
	}

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute()
	{
		if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			var method = mTarget.GetType().GetMethod(mMethodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null) mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
		}
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback call) return (mCallback != null && mCallback.Equals(call)) || (mTarget != null && mTarget == (call.Target as MonoBehaviour) && mMethodName == call.Method.Name);
		var other = obj as EventDelegate;
		return other != null && (ReferenceEquals(this, other) || (mCallback != null && mCallback.Equals(other.mCallback))
			|| (mTarget != null && mTarget == other.mTarget && mMethodName == other.mMethodName));
	}

	public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }

	/// <summary>Runs every delegate of the list in order; a delegate may remove itself or others while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			var del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			if (del.oneShot) list.Remove(del);
			if (i >= list.Count) break;
			if (list[i] != del) continue; // the list changed under us
			++i;
		}
	}

	/// <summary>Replaces the whole list with this one callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		var del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Adds the callback unless the list already holds it; returns its delegate.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (var d in list) if (d != null && d.Equals(callback)) return d;
		var del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (var d in list) if (d != null && d.Equals(ev)) return;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
		return false;
	}
}
