/*
 * Along with authentication and achievement calls, takes a canceled sign-in response and builds a
 * player from JSON.
 */
namespace Assets.scripts.mastermind.hol.gamecenter
{
	public interface IThirdPartyLoginClient
	{
		void Authenticate(bool attemptLogin);
		bool IsAuthenticated();
		void Logout();
		void PlayerAuthCanceled(string response);
		ThirdPartyLoginPlayer PlayerFromJson(string jsonPlayer);
		void RevealAchievement(string id);
		void ShowAchievements();
		void UnlockAchievement(string id);
	}
}
