/*
 * Two entry points: log in through a third party, or link the player.
 */
namespace Assets.scripts.mastermind.hol.gamecenter
{
	public interface IMMThirdPartyLoginManager
	{
		void LinkPlayer();
		void Login();
	}
}
