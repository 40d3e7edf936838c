/*
 * Connects the player info popup's buttons and hero rows to game actions. OnRegister adds a click
 * handler for each button and a listener on each hero row's equipment signal, and OnRemove takes
 * the same set off again. Kicking goes through a confirmation popup, and the kick request is sent
 * only from its OK callback. Changing rank, chatting and opening guild info each open or dismiss
 * popups, and blocking dispatches a signal. The handlers read View.GuildMember or View.PlayerInfo,
 * so each one depends on the view having filled that field before its button can be used.
 */
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.models.tutorial;
using mastermind.hol.gamedata.util;
using mastermind.hol.main;

using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.guild.member.members;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.profile.heroprofile;
using Assets.scripts.mastermind.hol.util;

using System;

using UnityEngine;

using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups.playerinfo
{
    public class PlayerInfoPopupMediator : Mediator
    {

        [Inject]
        public PlayerInfoPopupView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public MessagePlayerByNameSignal MessagePlayerByNameSignal { get; set; }

        [Inject]
        public PlayerChatBlockPlayerSignal PlayerChatBlockPlayerSignal { get; set; }

        public override void OnRegister()
        {
            // These registrations must stay paired with the removals in OnRemove, or handlers stay
            // attached after the mediator is removed.
            EventDelegate.Add(View.KickButton.onClick, OnKickClick);
            EventDelegate.Add(View.ChangeRankButton.onClick, OnChangeRankClick);
            EventDelegate.Add(View.ChatButton.onClick, OnChatTapped);
            EventDelegate.Add(View.BlockButton.onClick, OnBlockTapped);
            EventDelegate.Add(View.GuildInfoButton.onClick, OnGuildInfoTapped);

            // Each hero row forwards a tap on one of its equipment cells through its own signal,
            // so one listener per row covers every cell.
            foreach (var heroInfoBehavior in View.HeroInfos)
            {
                heroInfoBehavior.EquipmentSelectedSignal.AddListener(OnEquipmentSelected);
            }
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.KickButton.onClick, OnKickClick);
            EventDelegate.Remove(View.ChangeRankButton.onClick, OnChangeRankClick);
            EventDelegate.Remove(View.ChatButton.onClick, OnChatTapped);
            EventDelegate.Remove(View.BlockButton.onClick, OnBlockTapped);
            EventDelegate.Remove(View.GuildInfoButton.onClick, OnGuildInfoTapped);

            foreach (var heroInfoBehavior in View.HeroInfos)
            {
                heroInfoBehavior.EquipmentSelectedSignal.RemoveListener(OnEquipmentSelected);
            }
        }

        private void OnEquipmentSelected(global::mastermind.hol.gamedata.models.equipment.PlayerEquipment equipment)
        {
            // The equipment popup opens with the OtherPlayerInfo config because the equipment
            // belongs to the player being viewed, not the local one.
            PopupManager.LoadEquipmentPopup(equipment, null, global::mastermind.hol.equipment.EquipmentViewConfig.OtherPlayerInfo);
        }

        private void Close()
        {
            PopupManager.DismissPopup<PlayerInfoPopupView>();
        }

        private void OnChangeRankClick()
        {
            // This popup is dismissed before the rank popup loads, but the view is still
            // referenced, so View.GuildMember can still be read afterwards.
            Close();
            GuildChangeRankPopupView changeRankPopupView = PopupManager.LoadPopup<GuildChangeRankPopupView>(Popups.GuildChangeRank);
            changeRankPopupView.Populate(View.GuildMember);
        }

        private void OnKickClick()
        {
            // Clicking kick only asks for confirmation; the localized message is formatted with
            // the member's name, and OnPopupConfirmation runs only when OK is pressed.
            ConfirmationPopupView popupView = PopupManager.LoadPopup<ConfirmationPopupView>(Popups.Confirmation);
            popupView.Populate(String.Format(LocalizationModel.Instance.Get("GUILD_CONFIRM_KICK_MSG"), View.GuildMember.MemberName), LocalizationModel.Instance.Get("OK_BUTTON"), OnPopupConfirmation, LocalizationModel.Instance.Get("CANCEL_BUTTON"));
        }

        private void OnChatTapped()
        {
            PopupManager.DismissPopup<PlayerInfoPopupView>();
            // The chat signal takes PlayerName, while blocking uses DisplayPlayerName; PlayerInfo
            // is only set once the server response has arrived.
            MessagePlayerByNameSignal.Dispatch(View.PlayerInfo.PlayerName);
        }

        private void OnBlockTapped()
        {
            // Blocking leaves this popup open; the block entry carries both the display name and
            // the player id.
            PlayerChatBlockPlayerSignal.Dispatch(new BlockedPlayer { BlockedPlayerName = View.PlayerInfo.DisplayPlayerName, BlockedPlayerId = View.PlayerInfo.Id });
        }

        private void OnPopupConfirmation()
        {
            Close();
            // The popup closes before the request starts, and the null callback means nothing here
            // reacts to the kick's result.
            new GuildKickMemberServerCommand(null, View.GuildMember.MemberId).StartRequest();
        }

        private void OnGuildInfoTapped()
        {
            GuildInfoPopupView popup = PopupManager.LoadPopup<GuildInfoPopupView>(Popups.GuildInfoPopupView);
            // The guild popup is populated from the fetched PlayerInfo, and the view shows this
            // button only when GuildId is not null.
            popup.Populate(View.PlayerInfo.DisplayGuildName, View.PlayerInfo.GuildId);
        }
    }
}
