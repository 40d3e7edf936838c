/*
 * Asks the player to confirm blocking or unblocking another player in chat, then sends the
 * matching server request. Execute retains the command and checks whether the target's id is
 * already in the chat block list to choose block or unblock. It then fills the confirmation
 * popup's texts and attaches the OK and close handlers. The command stays retained until the
 * player cancels or a request succeeds. On failure the handlers are attached again, and the popup
 * and retain stay in place. _blockConfirmView and _isBlocked carry state from Execute into the
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.chat.view;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models.common;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.chat.commands
{
	public class PlayerChatBlockPlayerCommand : Command
	{
		#region Injection
		[Inject]
		public BlockedPlayer BlockedPlayer
		{ 
			get; set;
		}

		[Inject]
		public IPopupManager PopupManager
		{ 
			get; set; 
		}

		[Inject]
		public IRemoteDataModel RemoteDataModel
		{ 
			get; 
			set; 
		}
		#endregion
		
		#region Attributes
		private BlockPlayerConfirmationPopupView _blockConfirmView;
		/// <summary>
		/// Set once in Execute and read in OnOkTapped, so it chooses the server call even if the
		/// list changes while the popup is open.
		/// </summary>
		private bool _isBlocked;
		#endregion
		
		#region Command
		public PlayerChatBlockPlayerCommand ()
		{
		}
		
		public override void Execute()
		{
			// Keeps the command alive past Execute, because its work finishes in button and server
			// callbacks; each finished path must call Release.
			Retain ();
			
			// Targeting oneself ends the command without showing any popup.
			if (BlockedPlayer.BlockedPlayerId == RemoteDataModel.Player.Id)
			{
				Release();
				return;
			}
			
			var playerChatBlockList = RemoteDataModel.PlayerChatBlockList;

			// A missing block list counts as empty, so the target is treated as unblocked and the
			// block wording is shown.
			List<string> blockIds = (playerChatBlockList != null) ? 
									playerChatBlockList.BlockedPlayers.Select(blockedPlayer => blockedPlayer.BlockedPlayerId).ToList() : 
									new List<string>();
							
			_isBlocked = blockIds.Contains( BlockedPlayer.BlockedPlayerId );
										   
			// popup with yes and no buttons

			_blockConfirmView = PopupManager.LoadPopup<BlockPlayerConfirmationPopupView>(Popups.BlockPlayer, false);


			if (_isBlocked)
			{
				_blockConfirmView.TitleLabel.SetKey("UNBLOCK_CONFIRM_HEADER", new string[0]);
				// The localized text is used as a format string, with the target's name as its
				// single argument.
				_blockConfirmView.MessageLabel.text = string.Format(LocalizationModel.Instance.Get("UNBLOCK_CONFIRM_MSG"),
																	BlockedPlayer.BlockedPlayerName);
			}
			else
			{
				_blockConfirmView.TitleLabel.SetKey("BLOCK_CONFIRM_HEADER", new string[0]);
				_blockConfirmView.MessageLabel.text = string.Format(LocalizationModel.Instance.Get("BLOCK_CONFIRM_MSG"),
																	BlockedPlayer.BlockedPlayerName);
			}
			
			
			// Handlers are attached here and removed on cancel or confirm; a failed request
			// attaches them again.
			EventDelegate.Add (_blockConfirmView.OkButton.onClick, OnOkTapped);
			EventDelegate.Add (_blockConfirmView.CloseButton.onClick, OnCancelTapped);
		}

		#endregion
		
		#region Callbacks
		void OnCancelTapped()
		{			
			// Both handlers are removed so neither button fires again for this command.
			EventDelegate.Remove (_blockConfirmView.OkButton.onClick, OnOkTapped);
			EventDelegate.Remove (_blockConfirmView.CloseButton.onClick, OnCancelTapped);
			Release();
		}
		void OnOkTapped()
		{					
			EventDelegate.Remove (_blockConfirmView.OkButton.onClick, OnOkTapped);
			EventDelegate.Remove (_blockConfirmView.CloseButton.onClick, OnCancelTapped);
			// For example, if the target's id was in the block list, OK sends
			// RemoveFromChatBlockListServerCommand; otherwise it sends
			// AddToChatBlockListServerCommand.
			if (_isBlocked)
			{
				RemoveFromChatBlockListServerCommand cmd = new RemoveFromChatBlockListServerCommand ( BlockedPlayer.BlockedPlayerId, (success, objects, info) => {
					if (success) 
					{
						// The popup closes only on success; on failure it stays open with its
						// handlers attached again, so the player may retry or cancel.
						PopupManager.DismissPopup<BlockPlayerConfirmationPopupView> ();
					}
					else if (_blockConfirmView != null)
					{
						EventDelegate.Add (_blockConfirmView.OkButton.onClick, OnOkTapped);
						EventDelegate.Add (_blockConfirmView.CloseButton.onClick, OnCancelTapped);
						return;
					}
					
					// Reached after a successful request dismisses the popup; this ends the retain
					// taken in Execute.
					Release();
					
				});	
				
				cmd.StartRequest ();
			}
			else 
			{
					
				// Handles success and failure the same way as the unblock branch, using the add
				// request.
				AddToChatBlockListServerCommand cmd = new AddToChatBlockListServerCommand ( BlockedPlayer.BlockedPlayerId, (success, objects, info) => {
					if (success) 
					{
						PopupManager.DismissPopup<BlockPlayerConfirmationPopupView> ();
					}
					else if (_blockConfirmView != null)
					{
						EventDelegate.Add (_blockConfirmView.OkButton.onClick, OnOkTapped);
						EventDelegate.Add (_blockConfirmView.CloseButton.onClick, OnCancelTapped);
						return;
					}
					
					Release();
				});
				
				cmd.StartRequest ();
			}
			
		}
		#endregion
	}
}
