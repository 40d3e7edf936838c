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

		/// <summary>
		/// Returns null for a null or empty payload; otherwise tags the player as a Game Center
		/// login.
		/// </summary>
		public ThirdPartyLoginPlayer PlayerFromJson(string jsonPlayer)
		{
			Logger.Log("GameCenterLoginClient: PlayerAuthenticated({0})", jsonPlayer);
			ThirdPartyLoginPlayer gameCenterPlayer = null;
				
			if (!string.IsNullOrEmpty(jsonPlayer))
			{
				gameCenterPlayer = JsonConvert.DeserializeObject<ThirdPartyLoginPlayer>(jsonPlayer);
				gameCenterPlayer.LoginType = ThirdPartyLoginType.Gamecenter;
			}

			return gameCenterPlayer;
		}

		public void PlayerAuthCanceled(string response)
		{
		}
	}
}
