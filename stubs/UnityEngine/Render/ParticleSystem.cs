// Stand-in for the Unity engine (headless): ParticleSystem. Nothing is emitted or drawn; the system plays
// for its duration (for ever when it loops) on game time and keeps the particles set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Color color { get; set; }
		}

		Particle[] m_Particles = new Particle[0];
		bool m_Playing;
		float m_Time;
		float m_LastTick;

		public ParticleSystem()
		{
			duration = 5f;
			loop = true;
			startSize = 1f;
		}

		public float duration { get; set; }
		public bool loop { get; set; }
		public float startSize { get; set; }

		public float time { get { Sync(); return m_Time; } set { Sync(); m_Time = value; } }
		public bool isPlaying { get { Sync(); return m_Playing; } }
		public int particleCount { get { return m_Particles.Length; } }

		void Sync()
		{
			float now = RenderClock.Now;
			float dt = now - m_LastTick;
			m_LastTick = now;
			if (!m_Playing || dt <= 0f) return;
			m_Time += dt;
			if (!loop && m_Time >= duration)
			{
				m_Time = duration;
				m_Playing = false;
			}
		}

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren) return new[] { this };
			return gameObject.GetComponentsInChildren<ParticleSystem>(true);
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Sync();
				ps.m_Playing = true;
			}
		}

		// Emission stops; particles already out stay until cleared.
		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Sync();
				ps.m_Playing = false;
				ps.m_Time = 0f;
			}
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren)) ps.m_Particles = new Particle[0];
		}

		// Moves the system t seconds on (from the start when restart) and leaves it paused there.
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Sync();
				if (restart)
				{
					ps.m_Time = 0f;
					ps.m_Particles = new Particle[0];
				}
				ps.m_Time += t;
				if (!ps.loop && ps.m_Time > ps.duration) ps.m_Time = ps.duration;
				ps.m_Playing = false;
			}
		}

		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				if (ps.isPlaying || ps.m_Particles.Length > 0) return true;
			return false;
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, m_Particles.Length);
			Array.Copy(m_Particles, particles, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			size = Math.Max(0, Math.Min(size, particles.Length));
			m_Particles = new Particle[size];
			Array.Copy(particles, m_Particles, size);
		}
	}
}
