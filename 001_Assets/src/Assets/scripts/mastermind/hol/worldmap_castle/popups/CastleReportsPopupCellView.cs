/*
 * Fills one battle-report cell from a PlayerPvpReport: win or loss text and colour, attacker name
 * and power, age, a new marker and castle rarity stars. The report is stored on the view so the
 * cell mediator's handlers can read it. The revenge and go-to-castle buttons appear only for
 * reports from the current event.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.util;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    public class CastleReportsPopupCellView : View
    {
        [SerializeField]
        public UIButton PlayerInfoButton;
        [SerializeField]
        public UILabel WinLabel;
        [SerializeField]
        public UILabel AttackerNameLabel;
        [SerializeField]
        public UILabel AttackerTeamPowerLabel;
        [SerializeField]
        public UILabel TimestampLabel;
        [SerializeField]
        public UIButton RevengeButton;
        [SerializeField]
        public GameObject NewLabel;
        [SerializeField]
        public UIButton GoToCastleButton;
        [SerializeField]
        public UITable RarityTable;

        internal PlayerPvpReport PlayerPvpReport;

        public void Populate(PlayerPvpReport item, MmDateTime lastSeenTime)
        {
            PlayerPvpReport = item;

            WinLabel.SetKey(PlayerPvpReport.Won ? "HARVESTER_PVP_WIN" : "HARVESTER_PVP_LOSS");
            WinLabel.GetComponent<MMStyledComponent>().LabelStyle = PlayerPvpReport.Won ? "harvester_steal_label_green" : "harvester_steal_label_red";
            // Encoding is off so the name's characters are shown literally instead of being read
            // as label markup.
            AttackerNameLabel.supportEncoding = false;
            AttackerNameLabel.text = PlayerPvpReport.DisplayAttackerName;
            AttackerTeamPowerLabel.text = NumberFormatter.Format(PlayerPvpReport.AttackerTeamPower);
            // The power label style compares the player's own power with the attacker's.
            AttackerTeamPowerLabel.GetComponent<MMStyledComponent>().LabelStyle = HolLabelStyle.DifficultyLabelStyle(RemoteDataModel.Instance.GetPlayerPower(), PlayerPvpReport.AttackerTeamPower);
            TimestampLabel.text = DateTimeFormatter.TimeAgo(new MmDateTime(PlayerPvpReport.TimeCreated));
            RevengeButton.gameObject.SetActive(!PlayerPvpReport.Revenged);
            // Marked new only when a last-seen time exists and the report was created after it.
            NewLabel.SetActive(lastSeenTime != null && PlayerPvpReport.TimeCreated > lastSeenTime.DateTime);

            SetRariety(PlayerPvpReport.GetStaticKohCastle());
            // The report's event name must equal the current snapshot Id; with no snapshot both
            // buttons are hidden.
            bool isActiveCastle = RemoteDataModel.Instance.KohCastles != null && item.GetKohName() == RemoteDataModel.Instance.KohCastles.Id;
            EnableButtons(isActiveCastle);
        }

        private void EnableButtons(bool enabled)
        {
            GoToCastleButton.gameObject.SetActive(enabled);
            // Overrides the earlier revenge visibility, so the button shows only for the current
            // event and an unrevenged report.
            RevengeButton.gameObject.SetActive(enabled && !PlayerPvpReport.Revenged);
        }

        private void SetRariety(IStaticKohCastle staticKohCastle)
        {
            // Turns on the first RarityId children in table order, so RarityId 3 over five stars
            // shows three. The table is then repositioned so the layout follows the new
            // visibility.
            int i = 0;
            foreach (Transform child in RarityTable.transform)
            {
                child.gameObject.SetActive(i < (staticKohCastle.Act.RarityId));
                ++i;
            }
            RarityTable.Reposition();
        }
    }
}
