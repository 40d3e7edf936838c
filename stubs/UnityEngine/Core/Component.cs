// Stand-in for the Unity engine (headless): Component, Behaviour and MonoBehaviour. A MonoBehaviour's
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy ...) are found by
// reflection, private or public, and called by the frame loop in Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { CheckAlive(); return m_GameObject; } }
		public Transform transform { get { CheckAlive(); return m_GameObject?.transform; } }

		// The engine throws when a destroyed object is still used.
		internal void CheckAlive()
		{
			if (m_Destroyed)
				throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}

		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		// Shortcuts of the engine's old API.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by the frame loop.
		internal bool m_Awoken, m_Started, m_StartQueued, m_OnEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { CheckAlive(); return Engine.StartCoroutine(this, routine); }

		public void StopCoroutine(Coroutine routine) { CheckAlive(); Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(IEnumerator routine) { CheckAlive(); Engine.StopCoroutines(this, c => c.m_Root == routine); }
		public void StopAllCoroutines() { CheckAlive(); Engine.StopCoroutines(this, c => true); }
	}
}
