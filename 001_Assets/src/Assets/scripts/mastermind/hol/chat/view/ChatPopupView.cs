/*
 * Popup with guild, world and whisper tabs, each a toggle, and unread badges registered on the
 * guild and whisper tabs while it is enabled. ShowGuild or ShowWhisperWithPlayerName can be called
 * right after loading to pick a tab; Start then re-applies that choice, or selects the world tab
 * when neither was called.
 */
using System;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.notifications;
using Assets.scripts.mastermind.hol.notifications;
using UnityEngine;


namespace Assets.scripts.mastermind.hol.chat.view
{
    public class ChatPopupView : PopupView
    {
        [SerializeField]
        public UIToggle GuildTab;

        [SerializeField]
        public UIToggle WorldTab;

        [SerializeField]
        public UIToggle WhisperTab;

        [SerializeField]
        public InAppNotificationView GuildNoteView;
        [SerializeField]
        public InAppNotificationView WhisperNoteView;

        /// <summary>
        /// Set by the Show methods and read in Start; null means no tab was requested, so the world
        /// tab is used.
        /// </summary>
        private UIToggle _defaultSelectedToggle;

        protected override void Start()
        {
            base.Start();
            if (_defaultSelectedToggle != null)
            {
                _defaultSelectedToggle.value = true;
            }
            else
            {
                WorldTab.value = true;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            GuildNoteView.RegisterInAppNotification(InAppNotificationManager.ChatNewGuildMessages);
            WhisperNoteView.RegisterInAppNotification(InAppNotificationManager.ChatNewWhisperMessages);
        }

        protected override void OnDisable()
        {
            EventDelegate.Remove(CloseButton.onClick, OnCloseTapped);
            GuildNoteView.UnRegisterInAppNotification();
            WhisperNoteView.UnRegisterInAppNotification();
            base.OnDisable();
        }

        public void ShowGuild()
        {
            GuildTab.value = true;
            _defaultSelectedToggle = GuildTab;
        }

        public void ShowWhisperWithPlayerName(String playerName)
        {
            WhisperTab.value = true;
            _defaultSelectedToggle = WhisperTab;

            UIToggledObjects toggledObjects = WhisperTab.GetComponent<UIToggledObjects>();
            // The whisper tab's first toggled object is expected to carry the ChatWindowView; its
            // input is prefilled with the whisper command for the named player, so the user only
            // needs to type the message text.
            var chatWindowView = toggledObjects.activate[0].GetComponent<ChatWindowView>();
            chatWindowView.ChatInput.value = ChatManager.Instance.WhisperCommandForPlayerName(playerName);
        }
    }
}
