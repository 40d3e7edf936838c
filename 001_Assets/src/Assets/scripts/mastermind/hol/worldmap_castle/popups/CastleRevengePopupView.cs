/*
 * Shows the castles open to revenge against an attacker, together with the attacker's name and
 * power and the player's own power. Populate stores the castle list, fills the labels, and colours
 * the attacker's power by comparing it with the player's power. It then hands itself to the wrap
 * view as the data provider. The wrap view reads Total and calls CellForIndex to fill each
 * recycled cell.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.UI.wraptest;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using UnityEngine;
using mastermind.core.util;
using Assets.scripts.mastermind.UI;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    public class CastleRevengePopupView : PopupView, IMMWrapViewProvider
    {
        [SerializeField] public MMWrapView WrapView;
        [SerializeField] public UILabel AttackerPowerLabel;
        [SerializeField] public UILabel AttackerNameLabel;
        [SerializeField] public UILabel PowerLabel;
        /// <summary>
        /// Backing data for the wrap view. It must be set by Populate before the wrap view asks for
        /// Total or for any cell.
        /// </summary>
        private List<KohCastle> _list;

        public void Populate(List<KohCastle> castleList, string attackerName, int attackerPower)
        {
            _list = castleList;
            AttackerNameLabel.text = attackerName;
            AttackerPowerLabel.text = NumberFormatter.Format(attackerPower);
            AttackerPowerLabel.GetComponent<MMStyledComponent>().LabelStyle = (HolLabelStyle.DifficultyLabelStyle(RemoteDataModel.Instance.GetPlayerPower(), attackerPower));
            PowerLabel.text = NumberFormatter.Format(RemoteDataModel.Instance.GetPlayerPower());
            // This runs last, because the wrap view may read Total and the cells at once, and the
            // list and labels must already be set.
            WrapView.Initialize(this, 2);
        }

        #region IMMWrapViewProvider Implementation
        public int Total { get { return (_list.Count); } }
        public void CellForIndex(GameObject cell, MMWrapViewIndex index, IMMWrapViewLayout layout)
        {
            var cellComponent = cell.GetComponent<CastleRevengePopupCellView>();
            // The layout maps the wrap index to a position in the list, using the list's count.
            cellComponent.Populate(_list[layout.GetDataIndex(index, _list.Count)]);
            // Each cell is stretched to the width of the scroll panel, so that rows fill the
            // visible area.
            cellComponent.GetComponent<UIWidget>().width = (int) WrapView.ScrollView.panel.width;
        }
        #endregion
    }
}
