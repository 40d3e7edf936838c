/*
 * Scroll list of upcoming-dungeon cells, with a label shown when the list is empty.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.dungeon;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_limited.popups
{
    public class UpcomingLimitedPopupView : GenericScrollView<UpcomingLimitedPopupCellView, IStaticDungeon>
    {
        [SerializeField]
        public UILabel NoLimitedDungeonsLabel;
    }
}
