/*
 * Shows the player's chat block list as a table with one cell per blocked player, or shows an info
 * label when the list is missing or empty. The table is cleared and rebuilt from the block list in
 * the remote data model each time the object is enabled. It is also rebuilt each time any cell
 * signals a successful unblock, so the view keeps no copy of its own and follows that model.
 */
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.util;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.net;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.common;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.chat.view 
{
    public class BlockedListView : MonoBehaviour
    {
        [SerializeField]
        public UITable BlockedTable;

        [SerializeField]
        public UIScrollView ScrollView;

        [SerializeField]
        public UILabel BlockedInfoLabel;

        protected void Start()
        {
			BlockedInfoLabel.text = LocalizationModel.Instance.Get("CHAT_BLOCKEDLIST_INFO");
        }

        protected void OnEnable()
        {
            RefreshList();
        }

        private void RefreshList()
        {
            // Old cells are cleared first because every rebuild adds a fresh cell per entry;
            // without this, rows would pile up across refreshes.
            WidgetUtil.ClearChildren ( BlockedTable.gameObject );

            PlayerChatBlockList blockedList = RemoteDataModel.Instance.PlayerChatBlockList;
            if ( blockedList != null && blockedList.BlockedPlayers.Count > 0 )
            {
                GameObject cellPrefab = ( GameObject ) Resources.Load ( BlockedPlayerCellView.Prefab );
                foreach ( BlockedPlayer blockedPlayer in blockedList.BlockedPlayers )
                {
                    GameObject newCell = NGUITools.AddChild ( BlockedTable.gameObject, cellPrefab );
                    var blockedPlayerCellView = newCell.GetComponent<BlockedPlayerCellView>();
                    // Each new cell gets its own listener, so a successful unblock in any row
                    // triggers a full rebuild through OnBlockListUpdated.
                    blockedPlayerCellView.BlockListUpdatedSignal.AddListener(OnBlockListUpdated);
                    blockedPlayerCellView.Populate ( blockedPlayer );
                }
                BlockedInfoLabel.gameObject.SetActive(false);
                ScrollView.gameObject.SetActive(true);

                // Reposition lays out the freshly added cells, and ResetPosition returns the
                // scroll view to its start, so the list is shown from the top after every rebuild.
                BlockedTable.Reposition ();
                ScrollView.ResetPosition ();
            }
            else
            {
                BlockedInfoLabel.gameObject.SetActive(true);
                ScrollView.gameObject.SetActive(false);
            }
        }

        private void OnBlockListUpdated()
        {
            RefreshList();
        }
    }
}
