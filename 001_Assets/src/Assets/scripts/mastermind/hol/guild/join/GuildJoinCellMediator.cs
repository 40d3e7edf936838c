/*
 * Wires a guild list cell's buttons. The join and request buttons both pass through the
 * player-name check and, if it succeeds, dispatch a join request for the cell's guild id. The info
 * button opens a popup with the guild's name and id. The same delegates are added on register and
 * removed on remove.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.guild;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.main;
using mastermind.hol.gamedata.models.guild;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.guild.join
{
    public class GuildJoinCellMediator : Mediator
    {
        [Inject]
        public GuildJoinCellView View { get; set; }
        [Inject]
        public RequestJoinGuildSignal RequestJoinGuildSignal { get; set; }
        [Inject]
        public CheckPlayerNameAndExecuteSignal CheckPlayerNameAndExecuteSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.JoinButton.onClick, OnRequestJoin);
            // Both buttons share one handler; the cell view shows only one of them, depending on
            // whether the guild auto-joins.
            EventDelegate.Add(View.RequestButton.onClick, OnRequestJoin);
            EventDelegate.Add(View.GuildInfoButton.onClick, OnGuildInfo);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.JoinButton.onClick, OnRequestJoin);
            EventDelegate.Remove(View.RequestButton.onClick, OnRequestJoin);
            EventDelegate.Remove(View.GuildInfoButton.onClick, OnGuildInfo);

            base.OnRemove();
        }

        private void OnRequestJoin()
        {
            CheckPlayerNameAndExecuteSignal.Dispatch(delegate(bool success)
            {
                // The guild id is read when the check calls back, so it is whatever guild the cell
                // holds at that moment.
                if(success) RequestJoinGuildSignal.Dispatch(View.GuildInfo.Id);
                }
            );
        }

        private void OnGuildInfo()
        {
            // The popup is loaded first and then given the guild's display name and id.
            var p = PopupManager.LoadPopup<GuildInfoPopupView>(Popups.GuildInfoPopupView);
            p.Populate(View.GuildInfo.DisplayName, View.GuildInfo.Id);
        }
    }
}
