/*
 * Which third-party sign-in service is in use, or None.
 */
namespace Assets.scripts.mastermind.hol.gamecenter
{
	public enum ThirdPartyLoginType
	{
		None,
		Gamecenter,
		Googleplay
	}
}
