// Stand-in for the Unity engine (headless): the Mecanim Animator. Nothing is posed; the current state is the
// controller's clip of that name, and its normalized time advances with game time and speed (past 1 for a
// clip that does not loop, as the engine reports it).
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		AnimationClip[] m_Clips = new AnimationClip[0];

		public AnimationClip[] animationClips
		{
			get { return (AnimationClip[])m_Clips.Clone(); }
			internal set { m_Clips = value ?? new AnimationClip[0]; }
		}

		internal AnimationClip Find(string clipName)
		{
			foreach (AnimationClip c in m_Clips)
				if (c != null && c.name == clipName) return c;
			return null;
		}
	}

	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(float normalizedTime, float length, bool loop)
		{
			this.normalizedTime = normalizedTime;
			this.length = length;
			this.loop = loop;
		}

		public float normalizedTime { get; private set; }
		public float length { get; private set; }
		public bool loop { get; private set; }
	}

	public class Animator : Behaviour
	{
		AnimationClip m_State;
		float m_NormalizedTime;
		float m_Speed = 1f;
		float m_LastTick;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public float speed
		{
			get { return m_Speed; }
			set { Sync(); m_Speed = value; }
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			AnimationClip clip = runtimeAnimatorController != null ? runtimeAnimatorController.Find(stateName) : null;
			if (clip == null)
			{
				Debug.LogWarning("Animator.Play: State could not be found: " + stateName);
				return;
			}
			Sync();
			m_State = clip;
			m_NormalizedTime = normalizedTime;
		}

		// Leaves recorder playback mode; the headless animator never records, and the state keeps
		// playing, as in the engine.
		public void StopPlayback() { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			if (m_State == null) return new AnimatorStateInfo(0f, 0f, false);
			return new AnimatorStateInfo(m_NormalizedTime, m_State.length,
				m_State.wrapMode == WrapMode.Loop || m_State.wrapMode == WrapMode.PingPong);
		}

		void Sync()
		{
			float now = RenderClock.Now;
			float dt = now - m_LastTick;
			m_LastTick = now;
			if (m_State != null && dt > 0f && m_State.length > 0f)
				m_NormalizedTime += dt * m_Speed / m_State.length;
		}
	}
}
