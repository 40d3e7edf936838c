// Stand-in for the Unity engine (headless): the legacy Animation component with its AnimationStates and
// AnimationClips. Nothing is posed; each playing state advances its time with game time and speed and
// stops (Once/Clamp), loops (Loop/PingPong) or holds (ClampForever) at the end of its clip, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		readonly List<AnimationCurve> m_Curves = new List<AnimationCurve>();
		float m_Length;

		public AnimationClip() { name = ""; }

		// The clip runs to its last key (or to the length an asset listing gave it).
		public float length
		{
			get
			{
				float len = m_Length;
				foreach (AnimationCurve c in m_Curves)
					if (c.length > 0) len = Math.Max(len, c[c.length - 1].time);
				return len;
			}
			internal set { m_Length = value; }
		}

		public WrapMode wrapMode { get; set; }

		// Holds the curve; headless there is no property to drive, but the curve sets the clip's length.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (curve != null) m_Curves.Add(curve);
		}
	}

	public sealed class AnimationState
	{
		readonly Animation m_Owner;
		float m_Time;
		float m_Speed = 1f;
		bool m_Enabled;
		float m_LastTick;
		WrapMode m_WrapMode;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Owner = owner;
			this.clip = clip;
			this.name = name;
			m_WrapMode = clip.wrapMode;
			weight = 1f;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float length { get { return clip.length; } }
		public float weight { get; set; }

		public WrapMode wrapMode
		{
			get { return m_WrapMode != WrapMode.Default ? m_WrapMode : m_Owner.wrapMode; }
			set { Sync(); m_WrapMode = value; }
		}
		public float speed { get { Sync(); return m_Speed; } set { Sync(); m_Speed = value; } }
		public float time { get { Sync(); return m_Time; } set { Sync(); m_Time = value; } }
		public bool enabled
		{
			get { Sync(); return m_Enabled; }
			set { Sync(); m_Enabled = value; }
		}
		public float normalizedTime
		{
			get { float len = length; return len > 0f ? time / len : 0f; }
			set { time = value * length; }
		}

		// Brings the state up to the present game time.
		void Sync()
		{
			float now = RenderClock.Now;
			float dt = now - m_LastTick;
			m_LastTick = now;
			if (!m_Enabled || dt <= 0f) return;
			m_Time += dt * m_Speed;
			float len = clip.length;
			switch (wrapMode)
			{
				case WrapMode.Loop:
				case WrapMode.PingPong:
					if (len <= 0f) Stop();
					break;
				case WrapMode.ClampForever:
					if (m_Time > len) m_Time = len;
					break;
				default:
					if (m_Time >= len || m_Time < 0f) Stop();
					break;
			}
		}

		internal void Start()
		{
			Sync();
			m_Enabled = true;
		}

		internal void Stop()
		{
			m_Enabled = false;
			m_Time = 0f;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		// The clips are what the engine keeps (and Instantiate copies); the states are made from them.
		[SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
		[SerializeField] List<string> m_ClipNames = new List<string>();
		[NonSerialized] List<AnimationState> m_States;
		[NonSerialized] List<AnimationClip> m_StatesMadeFrom;

		public Animation() { wrapMode = WrapMode.Once; }

		public WrapMode wrapMode { get; set; }

		List<AnimationState> States
		{
			get
			{
				if (m_States == null || !ReferenceEquals(m_StatesMadeFrom, m_Clips))
				{
					m_States = new List<AnimationState>();
					for (int i = 0; i < m_Clips.Count; i++)
						if (m_Clips[i] != null) m_States.Add(new AnimationState(this, m_Clips[i], m_ClipNames[i]));
					m_StatesMadeFrom = m_Clips;
				}
				return m_States;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States)
					if (s.enabled) return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) throw new ArgumentNullException("clip");
			RemoveClip(newName);
			m_Clips.Add(clip);
			m_ClipNames.Add(newName);
			States.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(string clipName)
		{
			int i = m_ClipNames.IndexOf(clipName);
			if (i < 0) return;
			m_Clips.RemoveAt(i);
			m_ClipNames.RemoveAt(i);
			States.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state != null ? state.clip : null;
		}

		// Starts the clip (from the beginning unless it is already playing) and stops the others.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in States)
				if (s != state) s.Stop();
			if (!state.enabled) state.time = 0f;
			state.Start();
			return true;
		}

		// The fade itself is not blended headless: the target plays at once and the others stop.
		public void CrossFade(string animation, float fadeLength)
		{
			if (this[animation] == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in States) s.Stop();
		}

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }
	}
}
