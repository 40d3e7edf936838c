/*
 * Opens the revenge view for the attacker named in the injected PvP report. If the attacker has no
 * castles, an error popup is shown. Otherwise the revenge popup lists the attacker's castles with
 * their display name and team power.
 */
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;

using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using Assets.scripts.mastermind.hol.worldmap_castle.popups;
using mastermind.hol.gamedata.models.pvp;


namespace Assets.scripts.mastermind.hol.worldmap_castle.commands
{
    
    internal class ShowKohRevengeBattleListCommand : Command
    {
        #region Injected Fields

        [Inject]
        public PlayerPvpReport PlayerPvpReport { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IRemoteCastleModel RemoteCastleModel { get; set; }

        #endregion

        public override void Execute()

        {

      
            // Any() on the attacker's castles decides the branch: with none there is nothing to
            // attack, so the error key is shown.
            if (!RemoteCastleModel.GetPlayerCastles(PlayerPvpReport.AttackerPlayerId).Any())
            {
            ErrorPopupView errorPopup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
            errorPopup.Populate(
                null, null, "OPPONENT_HAS_NO_ACTIVE_CASTLES");
          
            }
            else
            {
                // Create Revenge View
                CastleRevengePopupView view = PopupManager.LoadPopup<CastleRevengePopupView>(Popups.WorldMapCastleRevengePopupView);
                // GetPlayerCastles is called a second time here, and ToList copies the result into
                // the list the popup receives.
                view.Populate(RemoteCastleModel.GetPlayerCastles(PlayerPvpReport.AttackerPlayerId).ToList(), PlayerPvpReport.DisplayAttackerName, PlayerPvpReport.AttackerTeamPower);
               
            }
        }
    }
}
