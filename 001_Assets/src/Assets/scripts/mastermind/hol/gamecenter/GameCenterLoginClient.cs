using Newtonsoft.Json;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;
using mastermind.hol.util;

namespace Assets.scripts.mastermind.hol.gamecenter
{
	public partial class GameCenterLoginClient : IThirdPartyLoginClient
	{
		public void Authenticate(bool attemptLogin)
		{
			Logger.Log("GameCenterLoginClient: Authenticate()");
		}

		public ThirdPartyLoginPlayer PlayerFromJson(string jsonPlayer)
		{
			Logger.Log("GameCenterLoginClient: PlayerAuthenticated({0})", jsonPlayer);
			ThirdPartyLoginPlayer gameCenterPlayer = null;
				
			// Null or empty JSON returns a null player, which callers treat as not signed in.
			if (!string.IsNullOrEmpty(jsonPlayer))
			{
				gameCenterPlayer = JsonConvert.DeserializeObject<ThirdPartyLoginPlayer>(jsonPlayer);
				gameCenterPlayer.LoginType = ThirdPartyLoginType.Gamecenter;
			}

			return gameCenterPlayer;
		}

		/// <summary>
		/// Game Center exists only on iOS; this Android build never signs in to it.
		/// </summary>
		public bool IsAuthenticated()
		{
			return false;
		}

		public void Logout()
		{
			Logger.Log("GameCenterLoginClient: Logout()");
		}

		public void ShowAchievements()
		{
			Logger.Log("GameCenterLoginClient: ShowAchievements()");
		}

		public void RevealAchievement(string id)
		{
			Logger.Log("GameCenterLoginClient: RevealAchievement({0})", id);
		}

		public void UnlockAchievement(string id)
		{
			Logger.Log("GameCenterLoginClient: UnlockAchievement({0})", id);
		}

		/// <summary>
		/// A canceled sign-in keeps no state in this client.
		/// </summary>
		public void PlayerAuthCanceled(string response)
		{
		}
	}
}
