/*
 * Strange command that opens the chat popup in whisper mode, addressed to the injected player
 * name. The popup is loaded through the injected popup manager and then given the name.
 */
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.chat.view;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;

namespace Assets.scripts.mastermind.hol.chat.commands
{
	public class MessagePlayerByNameCommand : Command
	{
		
		[Inject]
		public string PlayerName
		{ 
			get; set;
		}

		[Inject]
		public IPopupManager PopupManager
		{ 
			get; set; 
		}
		
		public MessagePlayerByNameCommand ()
		{
		}
		
		public override void Execute ()
		{
			ChatPopupView chatPopupView = PopupManager.LoadPopup<ChatPopupView> (Popups.ChatPopupView, false);
			chatPopupView.ShowWhisperWithPlayerName(PlayerName);
		}
	}
}
