// Stand-in for the Unity engine (headless): AudioSource and AudioClip. No sound is made; a source plays its
// clip on game time until the clip's end (for ever when it loops). Without a clip nothing plays.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_Time;
		float m_LastTick;

		public AudioSource()
		{
			volume = 1f;
			pitch = 1f;
		}

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; }
		public float pitch { get; set; }

		public bool isPlaying { get { Sync(); return m_Playing; } }
		public float time { get { Sync(); return m_Time; } }

		void Sync()
		{
			float now = RenderClock.Now;
			float dt = now - m_LastTick;
			m_LastTick = now;
			if (!m_Playing || dt <= 0f) return;
			m_Time += dt * pitch;
			if (clip.length > 0f && m_Time >= clip.length)
			{
				if (loop) m_Time %= clip.length;
				else Stop();
			}
		}

		public void Play()
		{
			Sync();
			m_Time = 0f;
			m_Playing = clip != null && clip.length > 0f;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Time = 0f;
		}
	}
}
