/*
 * Connects the reward popup view to the rest of the game. Selecting equipment or an item opens the
 * matching detail popup, and closing dismisses the popup and then announces the close action.
 * Effect requests are forwarded as a one-element list, the header button opens the opponent's
 * player info, and the share button ends screen recording with a preview. OnRegister and OnRemove
 * add and remove the same listeners in pairs.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.main;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using Assets.scripts.mastermind.hol.replaykit;
using mastermind.core.util;
using mastermind.hol.battle.model;
using mastermind.hol.battlesim;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.UI;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups.reward
{
	public class RewardPopupMediator : Mediator
	{
		[Inject] public IPopupManager PopupManager { get; set; }
		[Inject] public IDungeonModel DungeonModel { get; set; }
		[Inject] public RewardPopupView View { get; set; }
		[Inject] public RewardPopupClosedSignal RewardPopupClosedSignal { get; set; }
		[Inject] public PlayUiVfxSignal PlayUiVfxSignal { get; set; }
		[Inject] public BattleRunner BattleRunner { get; set; }

		/// <summary>
		/// Each listener here has a matching removal in OnRemove; adding one means removing it
		/// there too.
		/// </summary>
		public override void OnRegister()
		{
			View.RewardSelectedSignal.AddListener(OnRewardSelected);
			View.RewardItemSelectedSignal.AddListener(OnRewardItemSelected);
			View.CloseSelectedSignal.AddListener(OnCloseSelected);
			View.PlayUiVfxSignal.AddListener(OnPlayUiFx);
			EventDelegate.Add(View.HeaderInfoButton.onClick, OnHeaderInfoClick);
            EventDelegate.Add(View.ShareReplayButton.onClick, OnShareReplayButtonClick);

		}

		public override void OnRemove()
		{
			View.RewardSelectedSignal.RemoveListener(OnRewardSelected);
			View.RewardItemSelectedSignal.RemoveListener(OnRewardItemSelected);
			View.CloseSelectedSignal.RemoveListener(OnCloseSelected);
			View.PlayUiVfxSignal.RemoveListener(OnPlayUiFx);
			EventDelegate.Remove(View.HeaderInfoButton.onClick, OnHeaderInfoClick);
            EventDelegate.Remove(View.ShareReplayButton.onClick, OnShareReplayButtonClick);
		}

        private void OnShareReplayButtonClick()
		{
			// Stops the recording and opens its preview; the button is then hidden so it can't be
			// pressed again.
			MMReplayKitBridge.Instance.StopScreenRecordingAndShowPreview();			
			View.ShareReplayButton.gameObject.SetActive(false);

            // Log that they used the Share Replay Recording button
            Logger.LogServerWithType(ServerLogType.Byzantine, "Share Replay Recording Button Pressed");
        }

        private void OnRewardSelected(PlayerEquipment playerEquipment)
		{
			PopupManager.LoadEquipmentPopup(playerEquipment);
		}

		private void OnRewardItemSelected(PlayerItem playerItem)
		{
			PopupManager.LoadMaterialPopup(playerItem);
		}

		private void OnCloseSelected(RewardPopupCloseAction closeAction)
		{
			// The popup is dismissed before the close signal goes out, so listeners run after it
			// is gone.
			PopupManager.DismissPopup<RewardPopupView>();
			RewardPopupClosedSignal.Dispatch(closeAction);
		}

		private void OnPlayUiFx(int staticVisualFxId, UIFxConfig uiFxConfig)
		{
			// The shared signal takes a list of configs, so the view's single config is wrapped.
			PlayUiVfxSignal.Dispatch(staticVisualFxId, new List<UIFxConfig>{ uiFxConfig });			
		}

		private void OnHeaderInfoClick()
		{
			// Only a game mode with an opponent id opens the info popup, shown in its PvP state;
			// otherwise the tap does nothing.
			if (View.GameMode.OpponentPlayerId != null)
			{
				var playerInfoPopup = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
				playerInfoPopup.Populate(View.GameMode.OpponentPlayerName, View.GameMode.OpponentPlayerId, PlayerInfoPopupView.ViewState.Pvp);
			}
		}
	}
}
