/*
 * Shows the castle reports popup. Execute asks for PvP reports to be fetched and passes a
 * completion callback. That callback opens the reports popup and fills it from the player's report
 * list.
 */
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.pvp.commands;
using Assets.scripts.mastermind.hol.worldmap_castle.popups;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.pvp;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.worldmap_castle.commands
{
    public class ShowKohReportsPopupSignal : strange.extensions.signal.impl.Signal
    {
    }

    internal class ShowKohReportsPopupCommand : Command
    {
        #region Injected Fields

        [Inject] public IPopupManager PopupManager{ get; set; }
        [Inject] public IRemoteDataModel RemoteDataModel{ get; set; }
        
        [Inject] public GetPvpReportsSignal GetPvpReportsSignal{ get; set; }

        #endregion

        public override void Execute()
        {
            // The popup is built only after the report fetch signals completion.
            GetPvpReportsSignal.Dispatch(OnPvpRewardsComplete);
        }

        private void OnPvpRewardsComplete()
        {
            // Create Report View
            CastleReportsPopupView view = PopupManager.LoadPopup<CastleReportsPopupView>(Popups.WorldMapCastleReportsPopupView);
            // Only CastleKohAttackDefense and CastleKohAttack reports are kept. When KohCastles is
            // set, a report is also kept only if its KOH name equals KohCastles.Id, and when it is
            // null every match of those types passes. The list is sorted newest first by
            // TimeCreated.
            view.Populate(PlayerPvpReportList.GetReports(x => PvpMatchType.CastleKohAttackDefense == x.MatchType || PvpMatchType.CastleKohAttack == x.MatchType).Where(x => RemoteDataModel.KohCastles == null || x.GetKohName() == RemoteDataModel.KohCastles.Id).OrderByDescending(x => x.TimeCreated).ToList());
        }
    }
}
