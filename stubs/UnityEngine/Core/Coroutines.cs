// Stand-in for the Unity engine (headless): what a coroutine can wait on. The frame loop (Engine) resumes
// a coroutine after the frame's updates (null, WaitForSeconds on game time, a Coroutine, WWW, an
// AsyncOperation) or at the end of the frame (WaitForEndOfFrame); a yielded IEnumerator runs nested.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_YieldFrame;
		internal bool m_Done;
	}

	// Something that completes later (scene loads, asset bundle requests).
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone { get { return m_Done; } }
	}
}
