/*
 * Shows one row of the block list and asks the server to unblock that row's player when the
 * unblock button is tapped. Only a successful response dispatches BlockListUpdatedSignal, which
 * the owning list uses to rebuild itself; a failed request leaves the row as it is.
 */
using Assets.scripts.mastermind.hol.net;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.chat.view 
{
	public class BlockedPlayerCellView : MonoBehaviour
	{
		public const string Prefab = "scenes/chat/BlockedPlayerCellView";


		[SerializeField]
		public UILabel BlockedPlayerNameLabel;

		[SerializeField]
		public UIButton UnblockButton;

		/// <summary>
		/// Dispatched with no arguments after a successful unblock; listeners are added by the list
		/// that creates this cell.
		/// </summary>
		internal Signal BlockListUpdatedSignal = new Signal ();


		private BlockedPlayer _blockedPlayer;


		protected void OnEnable()
		{
			// The click handler is attached only while the row is enabled and removed in
			// OnDisable, so a disabled row sends no requests.
			EventDelegate.Add ( UnblockButton.onClick, OnUnblockTapped );
		}

		protected void OnDisable()
		{
			EventDelegate.Remove ( UnblockButton.onClick, OnUnblockTapped );
		}

		public void Populate ( BlockedPlayer blockedPlayer )
		{
			_blockedPlayer = blockedPlayer;
			BlockedPlayerNameLabel.text = blockedPlayer.BlockedPlayerName;
		}

		private void OnUnblockTapped ()
		{
			// Populate must have run before a tap, since the request takes the player id from
			// _blockedPlayer.
			RemoveFromChatBlockListServerCommand command = new RemoveFromChatBlockListServerCommand(_blockedPlayer.BlockedPlayerId, (success, objects, info) => 
            {
				if(success)
				{
					BlockListUpdatedSignal.Dispatch();
				}
            });
            command.StartRequest();
		}
	}
}
