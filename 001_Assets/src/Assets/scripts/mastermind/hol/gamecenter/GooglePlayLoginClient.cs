/*
 * Sends Google Play Games calls to the Android native side through MMBridge's Java bridge. It
 * keeps one persisted flag, GooglePlayExplicitSignout, in UserSettings. Logout and a canceled
 * sign-in set the flag, and PlayerFromJson clears it. Authenticate reads the flag so that a silent
 * sign-in is skipped after the user has opted out. Each change is flushed right away so it lasts
 * past a restart.
 */
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;
using mastermind.hol.util;
using Newtonsoft.Json;

namespace Assets.scripts.mastermind.hol.gamecenter
{
	public class GooglePlayLoginClient : IThirdPartyLoginClient
	{
		public void Authenticate(bool attemptLogin)
		{
			Logger.Log("GooglePlayLoginClient: Authenticate()");

			// Example: with the flag true, Authenticate(false) returns without a native call,
			// while Authenticate(true) still calls AuthenticatePlayer.
			if (!attemptLogin && UserSettings.Instance.Settings.GooglePlayExplicitSignout)
			{
				Logger.Log("GooglePlayLoginClient: not automatically logging in since user explicitly logged out");
				return;
			}
			
			MMBridge.Instance.AndroidBridge().Call("AuthenticatePlayer", attemptLogin);
		}
		
		public bool IsAuthenticated()
		{
			Logger.Log("GooglePlayLoginClient: Authenticate()");
			return MMBridge.Instance.AndroidBridge().Call<bool>("IsAuthenticated");
		}
		
		public void Logout()
		{
			Logger.Log("GooglePlayLoginClient: Logout()");
			MMBridge.Instance.AndroidBridge().Call("Logout");
			
			UserSettings.Instance.Settings.GooglePlayExplicitSignout = true;
			UserSettings.Instance.Flush();
		}
		
		public void ShowAchievements()
		{
			Logger.Log("GooglePlayLoginClient: ShowAchievements()");
			MMBridge.Instance.AndroidBridge().Call("ShowAchievements");
		}
		
		public void RevealAchievement(string id)
		{
			Logger.Log("GooglePlayLoginClient: RevealAchievement({0})", id);
			MMBridge.Instance.AndroidBridge().Call("RevealAchievement", id);
		}

		public void UnlockAchievement(string id)
		{
			Logger.Log("GooglePlayLoginClient: UnlockAchievement({0})", id);
			MMBridge.Instance.AndroidBridge().Call("UnlockAchievement", id);
		}
		
		public ThirdPartyLoginPlayer PlayerFromJson(string jsonPlayer)
		{
			Logger.Log("GooglePlayLoginClient: PlayerAuthenticated({0})", jsonPlayer);
			ThirdPartyLoginPlayer gameCenterPlayer = null;
			
			if (!string.IsNullOrEmpty(jsonPlayer))
			{
				gameCenterPlayer = JsonConvert.DeserializeObject<ThirdPartyLoginPlayer>(jsonPlayer);
				gameCenterPlayer.LoginType = ThirdPartyLoginType.Googleplay;
			}

			// The flag is cleared whether or not the JSON produced a player.
			UserSettings.Instance.Settings.GooglePlayExplicitSignout = false;
			UserSettings.Instance.Flush();

			return gameCenterPlayer;
		}

		public void PlayerAuthCanceled(string response)
		{
			UserSettings.Instance.Settings.GooglePlayExplicitSignout = true;
			UserSettings.Instance.Flush();
		}
	}
}
