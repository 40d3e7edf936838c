// Stand-in for the Unity engine (headless): the clock the plain render-side objects (animations, particles,
// audio) read to advance their playback; it is the engine's game time, so runs stay repeatable.
namespace UnityEngine
{
	internal static class RenderClock
	{
		public static float Now { get { return Time.time; } }
	}
}
