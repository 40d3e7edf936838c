/*
 * Declares a no-argument callback type for an initialization-complete notice.
 */
namespace Assets.scripts.mastermind.UI.wraptest
{
	public delegate void OnInitializeComplete();
}
