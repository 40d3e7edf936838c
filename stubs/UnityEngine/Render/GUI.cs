// Stand-in for the Unity engine (headless): GUI, the immediate-mode debug GUI. No pointer reaches it in the
// headless player, so a toggle keeps the value it is given.
namespace UnityEngine
{
	public class GUI
	{
		public static bool Toggle(Rect position, bool value, string text) { return value; }
	}
}
