// Stand-in for the Unity engine (headless): Input. There is no device; a driver queues what happens in
// the coming frames (Engine.Tap, Engine.PressKey): a tap is a touch that begins in one frame and ends
// in the next; a key goes down in one frame and up in the next.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { Escape = 27, Space = 32, A = 97, D = 100, M = 109, LeftAlt = 308 }

	public static class Input
	{
		class FrameInput
		{
			public readonly List<Touch> Touches = new List<Touch>();
			public readonly HashSet<KeyCode> Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
		}

		static readonly List<FrameInput> s_Queue = new List<FrameInput>();
		static FrameInput s_Frame = new FrameInput();

		internal static void Reset()
		{
			s_Queue.Clear();
			s_Frame = new FrameInput();
		}

		static FrameInput Ahead(int frames)
		{
			while (s_Queue.Count <= frames) s_Queue.Add(new FrameInput());
			return s_Queue[frames];
		}

		internal static void QueueTap(Vector2 position)
		{
			int i = 0;
			while (i < s_Queue.Count && s_Queue[i].Touches.Count > 0) i++;
			Ahead(i).Touches.Add(new Touch { position = position, phase = TouchPhase.Began, tapCount = 1 });
			Ahead(i + 1).Touches.Add(new Touch { position = position, phase = TouchPhase.Ended, tapCount = 1 });
		}

		internal static void QueueKey(KeyCode key)
		{
			Ahead(0).Down.Add(key);
			Ahead(1).Up.Add(key);
		}

		internal static void BeginFrame()
		{
			if (s_Queue.Count > 0) { s_Frame = s_Queue[0]; s_Queue.RemoveAt(0); }
			else s_Frame = new FrameInput();
		}

		public static int touchCount { get { return s_Frame.Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Frame.Touches[index]; }
		public static Touch[] touches { get { return s_Frame.Touches.ToArray(); } }

		public static bool GetKeyDown(KeyCode key) { return s_Frame.Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Frame.Up.Contains(key); }
	}
}
