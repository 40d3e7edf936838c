/*
 * Holds the signed-in player record, its event args, and the MonoBehaviour that connects game code
 * to a platform login client. Awake stores the component as the static Instance, so Instance stays
 * null until that object has awoken. Outbound calls are passed to a GooglePlayLoginClient that is
 * created lazily on first use. PlayerAuthenticated and PlayerAuthCanceled are the inbound side:
 * each turns a result into an OnAuthenticated event. On a cancel, or when the JSON is empty, that
 * event carries a null player.
 */
using System;
using mastermind.core.util;
using UnityEngine;
using Logger = mastermind.core.util.Logger;

namespace Assets.scripts.mastermind.hol.gamecenter
{
	public class ThirdPartyLoginPlayer
	{
		/// <summary>
		/// The JSON keys "alias" and "playerID" map to these properties. LoginType is set by the
		/// client after parsing.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("alias")]
		public string Alias { get; set; }
		
		[Newtonsoft.Json.JsonProperty("playerID")]
		public string PlayerId { get; set; }
		
		public ThirdPartyLoginType LoginType { get; set; }
	}
	
	public class ThirdPartyLoginEventArgs : EventArgs
	{
		private ThirdPartyLoginPlayer _gameCenterPlayer;

		public ThirdPartyLoginEventArgs(ThirdPartyLoginPlayer gameCenterPlayer)
		{
			_gameCenterPlayer = gameCenterPlayer;
		}

		public ThirdPartyLoginPlayer GameCenterPlayer
		{
			get
			{
				return _gameCenterPlayer;
			}
		}
	}

	public class MMThirdPartyLoginBridge : MonoBehaviour, IMMThirdPartyLoginBridge
	{
		public event EventHandler<ThirdPartyLoginEventArgs> OnAuthenticated;

		private static IMMThirdPartyLoginBridge _instance;
		public static IMMThirdPartyLoginBridge Instance
		{
			get
			{
				return _instance;
			}
		}

		private IThirdPartyLoginClient _loginBridgeClient;

		protected void Awake()
		{
			_instance = this;
		}

		/// <summary>
		/// The client is created once and reused for every later call.
		/// </summary>
		private IThirdPartyLoginClient ThirdPartyLoginClient()
		{
			if (_loginBridgeClient == null)
			{
				_loginBridgeClient = new GooglePlayLoginClient();
			}

			return _loginBridgeClient;
		}

		public void ShowAchievements()
		{
			ThirdPartyLoginClient().ShowAchievements();
		}

		public void RevealAchievement(string id)
		{
			ThirdPartyLoginClient().RevealAchievement(id);
		}

		public void UnlockAchievement(string id)
		{
			ThirdPartyLoginClient().UnlockAchievement(id);
		}

		public void Authenticate(bool attemptLogin)
		{
			// This only warns and still authenticates. If no listener is attached,
			// PlayerAuthenticated drops the result.
			if (OnAuthenticated == null)
			{
				Logger.Warn("MMThirdPartyLoginBridge: tried to authenticate with no authenticate listener set!");
			}

			Logger.Log("MMThirdPartyLoginBridge: Authenticate()");
			ThirdPartyLoginClient().Authenticate(attemptLogin);
		}

		public bool IsAuthenticated()
		{
			return ThirdPartyLoginClient().IsAuthenticated();
		}

		public void Logout()
		{
			ThirdPartyLoginClient().Logout();
		}

		public void PlayerAuthenticated(string jsonPlayer)
		{
			ThirdPartyLoginPlayer gameCenterPlayer = null;

			gameCenterPlayer = ThirdPartyLoginClient().PlayerFromJson(jsonPlayer);

			if (OnAuthenticated != null)
			{
				OnAuthenticated(this, new ThirdPartyLoginEventArgs(gameCenterPlayer));
			}
		}

		public void PlayerAuthCanceled(string response)
		{
			ThirdPartyLoginClient().PlayerAuthCanceled(response);
			
			if (OnAuthenticated != null)
			{
				OnAuthenticated(this, new ThirdPartyLoginEventArgs(null));
			}
		}
	}
}
