using System;

namespace Assets.scripts.mastermind.hol.common
{
	/// <summary>
	/// A view that PopupManager shows and hides in its overlay container.
	/// </summary>
	public interface IOverlay
	{
		void Show();
		void Hide(Action callback);
	}
}
