/*
 * Shows castle battle reports in a wrapping scroll list, with Total and CellForIndex serving the
 * wrap view as its data source. Populate stores the reports, records when they were last seen,
 * marks player and guild reports seen, and then initializes the wrap view. CellForIndex fills each
 * visible cell on demand.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.UI.wraptest;
using UnityEngine;
using mastermind.core.util;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.pvp;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    public class CastleReportsPopupView : PopupView, IMMWrapViewProvider
    {
        [SerializeField]
        public MMWrapView WrapView;
        [SerializeField]
        public UILabel NoReportsLabel;

        internal MmDateTime LastSeenTime;

        private List<PlayerPvpReport> _reports;

        public void Populate(List<PlayerPvpReport> reports)
        {
            WidgetUtil.ClearChildren(WrapView.ScrollView.gameObject);    // this is required b/c panel.width gets the width of ALL children even if they are destroyed
            
            _reports = reports;
            // The empty message shows only for a non-null, empty list.
            NoReportsLabel.gameObject.SetActive(_reports != null && !_reports.Any());

            // Read before MarkAsSeen so cells can still flag reports newer than the previous
            // visit.
            LastSeenTime = InAppNotificationManager.CastlesPlayerKohBattleReports.LastSeenTime();
            
            InAppNotificationManager.CastlesPlayerKohBattleReports.MarkAsSeen();
            InAppNotificationManager.CastlesGuildKohBattleReports.MarkAsSeen();            

            WrapView.Initialize(this, 2);
        }

        public int Total
        {
            get { return _reports != null ? _reports.Count : 0; }
        }

        public void CellForIndex(GameObject cell, MMWrapViewIndex index, IMMWrapViewLayout layout)
        {
            var cellView = cell.GetComponent<CastleReportsPopupCellView>();
            // The layout maps the wrap index to a report index, and each cell is stretched to the
            // panel width.
            cellView.Populate(_reports[layout.GetDataIndex(index, Total)], LastSeenTime);
            cellView.GetComponent<UIWidget>().width = (int)WrapView.ScrollView.panel.width;
        }
    }
}
