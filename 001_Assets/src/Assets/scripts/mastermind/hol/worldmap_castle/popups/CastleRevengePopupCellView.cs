/*
 * Fills one row of the revenge popup from a castle model: its name key, its health as a progress
 * bar, and a row of rarity slots. The number of visible slots is the rarity id of the castle's
 * act. Slots beyond that count are hidden, and the table is then laid out again.
 */
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using UnityEngine;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    public class CastleRevengePopupCellView : View
    {
        [SerializeField] public UILabel CastleNameLabel;
        [SerializeField] public HolProgressBar ProgressBar;
        [SerializeField] public UITable RarityTable;
        [SerializeField] public UIButton ViewButton;
        /// <summary>
        /// Holds the castle last passed to Populate, and is replaced on each call. It is internal,
        /// so code in the same assembly can read which castle the row shows.
        /// </summary>
        internal KohCastle Model;

        public void Populate(KohCastle model)
        {
            CastleNameLabel.SetKey(model.StaticKohCastle.DisplayName);
            Model = model;
            ProgressBar.SetPercent(model.GetHealthPercent(), false);
            SetRariety(model.StaticKohCastle);
        }

        private void SetRariety(IStaticKohCastle staticKohCastle)
        {
            var raritySlotsToShow = staticKohCastle.Act.RarityId;
            var i = 0;
            // Children are enabled in order of their position. For example, with RarityId 3 and
            // five slot children, the first three are shown and the last two are hidden.
            foreach (Transform child in RarityTable.transform)
            {
                child.gameObject.SetActive(i < raritySlotsToShow);
                i++;
            }

            // Runs after the visibility changes, so the table is laid out for the new set of
            // active slots.
            RarityTable.Reposition();
        }
    }
}
