using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.gamecenter.net;
using Assets.scripts.mastermind.hol.gamecenter.view;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.tutorial;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.tutorial;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using strange.extensions.context.impl;

namespace Assets.scripts.mastermind.hol.gamecenter
{
	public class MMThirdPartyLoginManager : IMMThirdPartyLoginManager
	{
		private ThirdPartyLoginPlayer _thirdPartyLoginPlayer;

		private bool _authenticationComplete = false;
		private bool _linkPopupShown = false;
		private bool _canShowLinkPopup = false;
		
		public ThirdPartyLoginPlayer ThirdPartyLoginPlayer
		{
			get
			{
				return _thirdPartyLoginPlayer;
			}
		}

		public void Login()
		{
			_authenticationComplete = false;
			MMThirdPartyLoginBridge.Instance.OnAuthenticated += new EventHandler<ThirdPartyLoginEventArgs>(OnAuthenticated);
			MMThirdPartyLoginBridge.Instance.Authenticate(false);
			Logger.Log("MMThirdPartyLoginManager: attempting to authenticate third party login service");
		}
		
		public void LinkPlayer()
		{
			_canShowLinkPopup = true;
			TryLinkThirdPartyPlayer();
		}

		private void OnAuthenticated(object sender, ThirdPartyLoginEventArgs eventArgs)
		{
			_authenticationComplete = true;
			MMThirdPartyLoginBridge.Instance.OnAuthenticated -= OnAuthenticated;
			
			ThirdPartyLoginPlayer thirdPartyLoginPlayer = eventArgs.GameCenterPlayer;

			if (thirdPartyLoginPlayer != null)
			{
				_thirdPartyLoginPlayer = thirdPartyLoginPlayer;
				Logger.Log("MMThirdPartyLoginManager: authenticated to third party login service: {0}", thirdPartyLoginPlayer.PlayerId);
			}
			else
			{
				Logger.Log("MMThirdPartyLoginManager: not logged in");
			}
			
			TryLinkThirdPartyPlayer();
		}

		private void TryLinkThirdPartyPlayer()
		{
			if (_authenticationComplete && _canShowLinkPopup && !_linkPopupShown)
			{
				_linkPopupShown = true;
				
				var thirdPartyPlayerId = _thirdPartyLoginPlayer != null ? _thirdPartyLoginPlayer.PlayerId : null;

				if (thirdPartyPlayerId != GetUserThirdPartyId())
				{
					if (thirdPartyPlayerId != null)
					{
						new GetAllDevicesServerCommand(OnGetAllDevices, thirdPartyPlayerId, _thirdPartyLoginPlayer.LoginType).StartRequest();
					}
					else
					{
						new UpdateThirdPartyPlayerId(null, GetLoginTypeForPlatform(), null, false).StartRequest();
					}
				}
			}
		}

		private void OnGetAllDevices(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
		{
			UserList userList = null;

			if (success)
			{
				foreach (var serverResultObject in serverResultObjects)
				{
					if (serverResultObject.GetType() == typeof(UserList))
					{
						userList = (UserList)serverResultObject;
					}
				}
			}

			var thirdPartyPlayerId = _thirdPartyLoginPlayer != null ? _thirdPartyLoginPlayer.PlayerId : null;

			if (userList != null && userList.Users != null)
			{
				var defaultUser = userList.Users.FirstOrDefault(x => x.IsDefaultDevice);
				if (defaultUser != null && defaultUser.PlayerId != null && defaultUser.PlayerId != null && 
				    defaultUser.PlayerId != RemoteDataModel.Instance.Player.Id)
				{
					MMGameCenterSettings.Instance.LoadPersistentSettingsJson();
					if (MMGameCenterSettings.Instance.Settings.NumGameCenterLinkPrompts <
					    StaticGameProp.MaxNumGameCenterLinkPrompts)
					{
						Logger.Log("MMThirdPartyLoginManager: showing link popup, fetching player with id {0}",
							defaultUser.PlayerId);
						new PlayerGetPlayerInfoServerCommand(OnPlayerGetPlayerInfoServerCommand, defaultUser.PlayerId)
							.StartRequest();
					}
					else
					{
						Logger.Log(
							"MMThirdPartyLoginManager: has different player linked but exceeded number of prompt attempts");
					}
				}
				else if (defaultUser == null || GetUserThirdPartyId() == null || thirdPartyPlayerId == null)
				{
					new UpdateThirdPartyPlayerId(null, GetLoginTypeForPlatform(), thirdPartyPlayerId, thirdPartyPlayerId != null)
						.StartRequest();
				}
			}
		}

		void OnPlayerGetPlayerInfoServerCommand(bool success, List<IRemoteModel> serverresultobjects,
			FlashInfo flashinfo)
		{
			var thirdPartyPlayerId = _thirdPartyLoginPlayer != null ? _thirdPartyLoginPlayer.PlayerId : null;
			
			PlayerInfo playerInfo = null;

			if (success)
			{
				foreach (var serverresultobject in serverresultobjects)
				{
					if (serverresultobject.GetType() == typeof(PlayerInfo))
					{
						playerInfo = (PlayerInfo)serverresultobject;
						break;
					}
				}
			}

			if (playerInfo != null)
			{
				LinkGameCenterPopupView linkGameCenterPopup = Assets.scripts.mastermind.hol.common.PopupManager.Instance
					.LoadPopup<LinkGameCenterPopupView>(Popups.LinkGameCenter, false);
				linkGameCenterPopup.Populate(playerInfo);
				
				EventDelegate.Add(linkGameCenterPopup.LinkButton.onClick, delegate()
				{
					new UpdateThirdPartyPlayerId(OnLinkGameCenter, _thirdPartyLoginPlayer.LoginType, thirdPartyPlayerId, true).StartRequest();
				});

				EventDelegate.Add(linkGameCenterPopup.CancelButton.onClick, delegate ()
				{
					Logger.Log("Link ThirdPartyPlayer Cancelled");
					Assets.scripts.mastermind.hol.common.PopupManager.Instance.DismissPopup<LinkGameCenterPopupView>();
					new UpdateThirdPartyPlayerId(null, _thirdPartyLoginPlayer.LoginType, thirdPartyPlayerId, false).StartRequest();
				}, true);

				MMGameCenterSettings.Instance.Settings.NumGameCenterLinkPrompts++;
				MMGameCenterSettings.Instance.Flush();
			}
			else
			{
				Logger.Log("player info not found OnPlayerGetPlayerInfoServerCommand");
			}
		}

		void OnLinkGameCenter(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
		{
			Assets.scripts.mastermind.hol.common.PopupManager.Instance
				.DismissPopup<LinkGameCenterPopupView>();
			
			if (success)
			{
				Logger.Log("ThirdPartyPlayer linked successfully");
				MMGameCenterSettings.Instance.Settings.NumGameCenterLinkPrompts = 0;
				MMGameCenterSettings.Instance.Flush();
				GetTutorialController().CompleteFinalTutorialStep(true);
				GetTutorialController().Hide();

				var signalContext = Context.firstContext as SignalContext;
				if (signalContext != null)
				{
					signalContext.injectionBinder.GetInstance<GameDataUpdatedSignal>().Dispatch();
				}
			}
		}

		private ITutorialController GetTutorialController()
		{
			var mVRSignalContext = Context.firstContext as SignalContext;
			if (mVRSignalContext != null)
			{
				ITutorialController tutorialController = mVRSignalContext.injectionBinder.GetInstance<ITutorialController>();
				return tutorialController;
			}

			return null;
		}

		private string GetUserThirdPartyId()
		{
			string playerFBId = null;
			if (RemoteDataModel.Instance.User != null)
			{
#if UNITY_IPHONE
				playerFBId = RemoteDataModel.Instance.User.GameCenterId;
#elif UNITY_ANDROID
				playerFBId = RemoteDataModel.Instance.User.GooglePlayId;
#else
				playerFBId = null;
#endif
			}

			return playerFBId;
		}

		private ThirdPartyLoginType GetLoginTypeForPlatform()
		{
#if UNITY_IPHONE
			return ThirdPartyLoginType.Gamecenter;
#elif UNITY_ANDROID
			return ThirdPartyLoginType.Googleplay;
#else
			return ThirdPartyLoginType.None;
#endif
		}
	}
}
