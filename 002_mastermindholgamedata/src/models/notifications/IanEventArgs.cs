using System;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// Carries a notification's new count.
	/// </summary>
	public class IanEventArgs : EventArgs
	{
		public IanEventArgs(int count)
		{
			Count = count;
		}

		public int Count { get; private set; }
	}
}
