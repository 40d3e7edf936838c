/*
 * Contract for a popup view that callers can close.
 */
namespace Assets.scripts.mastermind.UI
{
	public interface IPopupView
	{
		void Close ();
	}
}
