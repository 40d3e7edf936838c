/*
 * Declares one switch that shows or hides a background gradient.
 */
namespace Assets.scripts.mastermind.hol.bg
{
	public interface IBgGradientManager
	{
		void SetVisible(bool showGradient);
	}
}
