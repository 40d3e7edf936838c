/*
 * Drives the guild info popup. On register it wires the join, request and chat buttons. If the
 * view has a guild id but no guild details yet, it also requests a guild summary from the server
 * and fills the view from the reply, or closes the popup when the reply has no GuildInfo. Join and
 * request share one handler, which closes the popup, runs the player-name check and asks to join
 * only on success. Chat closes the popup and starts a message to the guild leader.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups
{
    public class GuildInfoPopupMediator : Mediator
    {
        [Inject] public GuildInfoPopupView View { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public CheckPlayerNameAndExecuteSignal CheckPlayerNameAndExecuteSignal { get; set; }
        [Inject] public RequestJoinGuildSignal RequestJoinGuildSignal { get; set; }
        [Inject] public MessagePlayerByNameSignal MessagePlayerByNameSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.JoinButton.onClick, OnRequestJoinTapped);
            EventDelegate.Add(View.RequestButton.onClick, OnRequestJoinTapped);
            EventDelegate.Add(View.ChatButton.onClick, OnChatTapped);

            // A view filled through Populate(guildName, guildId) has an id and no details, so only
            // that path triggers the server request.
            if (!string.IsNullOrEmpty(View.GuildId) &&
                View.GuildInfo == null)
            {
                GetGuildSummary(View.GuildId);
            }
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.JoinButton.onClick, OnRequestJoinTapped);
            EventDelegate.Remove(View.RequestButton.onClick, OnRequestJoinTapped);
            EventDelegate.Remove(View.ChatButton.onClick, OnChatTapped);
            base.OnRemove();
        }

        private void OnCloseTapped()
        {
            this.PopupManager.DismissPopup<GuildInfoPopupView>();
        }

        private void GetGuildSummary(string guildId)
        {
            new GuildGetSummaryServerCommand((success, objects, info) =>
            {
                // Only an object whose exact runtime type is GuildInfo is taken; a subclass would
                // not match. The success flag is not read, so any reply without one closes the
                // popup.
                var guildInfo = objects.FirstOrDefault(x => x.GetType() == typeof(GuildInfo)) as GuildInfo;

                if (guildInfo != null)
                {
                    View.Populate(guildInfo);
                }
                else
                {
                    this.OnCloseTapped();
                }
            }, guildId).StartRequest();
        }

        /// <summary>
        /// Both the join and the request buttons lead here, so the view's choice of which button to
        /// show is the only difference between them.
        /// </summary>
        private void OnRequestJoinTapped()
        {
            this.OnCloseTapped();

            // The join request is sent only if the name check reports success. It uses the id of
            // the GuildInfo the view holds when the callback runs.
            this.CheckPlayerNameAndExecuteSignal.Dispatch(new BaseContextAction(success =>
            {
                if (success) this.RequestJoinGuildSignal.Dispatch(View.GuildInfo.Id);
            }));
        }

        private void OnChatTapped()
        {
            this.OnCloseTapped();
            // The message is addressed by the leader's name taken from the loaded GuildInfo.
            MessagePlayerByNameSignal.Dispatch(View.GuildInfo.LeaderName);
        }
    }
}
