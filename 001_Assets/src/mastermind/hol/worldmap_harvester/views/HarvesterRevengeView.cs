/*
 * Popup listing revenge harvester battles against one attacker. Populate keeps the match list's
 * revenge battles and fills in the attacker's name and power and the player's own power. It styles
 * the attacker's power by difficulty relative to the player, then initializes the wrap view. The
 * wrap view asks Total and CellForIndex for the cells it shows, and every cell is filled through
 * the revenge path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.UI.wraptest;
using mastermind.core.util;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.pvp;
using UnityEngine;

namespace mastermind.hol.worldmap_harvester.views
{
    public class HarvesterRevengeView : PopupView, IMMWrapViewProvider
    {
        [SerializeField] public MMWrapView WrapView;
        [SerializeField] public UILabel AttackerPowerLabel;
        [SerializeField] public UILabel AttackerNameLabel;
        [SerializeField] public UILabel PowerLabel;

        private List<PlayerHarvesterBattleListItem> _revengeBattleList;

        public void Populate(PlayerHarvesterPvpMatchList playerHarvesterPvpMatchList, string attackerName, int attackerPower)
        {
            // The list reference is kept as is, so Total and CellForIndex read whatever that list
            // holds at call time.
            _revengeBattleList = playerHarvesterPvpMatchList.RevengeBattleList;

            AttackerNameLabel.text = attackerName;
            AttackerPowerLabel.text = NumberFormatter.Format(attackerPower);
            // The style is picked from the player's power and the attacker's power, in that order.
            AttackerPowerLabel.GetComponent<MMStyledComponent>().LabelStyle = HolLabelStyle.DifficultyLabelStyle(hol.gamedata.models.RemoteDataModel.Instance.GetPlayerPower(), attackerPower);
            PowerLabel.text = NumberFormatter.Format(hol.gamedata.models.RemoteDataModel.Instance.GetPlayerPower());

            WrapView.Initialize(this);
        }

        /// <summary>
        /// Reads the list stored by Populate, so it throws if called before Populate.
        /// </summary>
        public int Total { get { return _revengeBattleList.Count; } }

        public void CellForIndex(GameObject cell, MMWrapViewIndex index, IMMWrapViewLayout layout)
        {
            var harvesterRevengeCellView = cell.GetComponent<HarvesterRevengeCellView>();
            // PopulateRevengeHarvester marks the cell as revenge, so its fight button sends the
            // entry's id as the revenge id and 0 as the harvester id.
            harvesterRevengeCellView.PopulateRevengeHarvester(_revengeBattleList[layout.GetDataIndex(index, _revengeBattleList.Count)]);
            harvesterRevengeCellView.GetComponent<UIWidget>().width = (int)WrapView.ScrollView.panel.width;
        }
    }
}
