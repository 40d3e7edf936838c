/*
 * Declares the platform sign-in and achievement calls, with an event raised on authentication.
 */
using System;

namespace Assets.scripts.mastermind.hol.gamecenter
{
	public interface IMMThirdPartyLoginBridge
	{
		void Authenticate(bool attemptLogin);
		bool IsAuthenticated();
		event EventHandler<ThirdPartyLoginEventArgs>OnAuthenticated;
		void RevealAchievement(string id);
		void UnlockAchievement(string id);
		void Logout();
		void ShowAchievements();
	}
}
