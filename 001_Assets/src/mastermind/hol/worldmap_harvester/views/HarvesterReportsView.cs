/*
 * Wrap-view list of harvester steal reports. Populate clears the old cells, stores the list, and
 * shows the empty label only when the list has no entries. It then records the previous last-seen
 * time, marks the reports as seen, and initializes the wrap view, which calls Total and
 * CellForIndex for the cells it shows.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.UI.wraptest;
using mastermind.core.util;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.pvp;
using UnityEngine;

namespace mastermind.hol.worldmap_harvester.views
{
    public class HarvesterReportsView : PopupView, IMMWrapViewProvider
    {
        [SerializeField] public MMWrapView WrapView;
        [SerializeField] public UILabel NoReportsLabel;

        internal MmDateTime LastSeenTime;
        private List<PlayerPvpReport> _playerHarvesterStealReports;


        public void Populate(List<PlayerPvpReport> playerHarvesterStealReports)
        {
            // Clearing the scroll view's children first keeps cells from an earlier Populate from
            // lingering.
            WidgetUtil.ClearChildren(WrapView.ScrollView.gameObject);
            _playerHarvesterStealReports = playerHarvesterStealReports;
            NoReportsLabel.gameObject.SetActive(!playerHarvesterStealReports.Any());

            // Read before MarkAsSeen so cells compare against the time before this viewing; the
            // reverse order would compare against the fresh mark.
            LastSeenTime = InAppNotificationManager.HarvesterBattleReports.LastSeenTime();
            InAppNotificationManager.HarvesterBattleReports.MarkAsSeen();

            WrapView.Initialize(this);
        }

        /// <summary>
        /// Reads the list stored by Populate, so it throws if called before Populate.
        /// </summary>
        public int Total { get { return _playerHarvesterStealReports.Count; } }

        public void CellForIndex(GameObject cell, MMWrapViewIndex index, IMMWrapViewLayout layout)
        {
            var harvesterStealReportCellView = cell.GetComponent<HarvesterStealReportCellView>();
            // GetDataIndex maps the wrap view's cell index to a report position for the given
            // count; the cell is then stretched to the panel width.
            harvesterStealReportCellView.Populate(_playerHarvesterStealReports[layout.GetDataIndex(index, _playerHarvesterStealReports.Count)], LastSeenTime);
            harvesterStealReportCellView.GetComponent<UIWidget>().width = (int)WrapView.ScrollView.panel.width;
        }
    }
}
