/*
 * Shows one upcoming limited dungeon as a scroll-list row, with its name and a countdown until it
 * unlocks that is redrawn on every frame.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.localization;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_limited.popups
{
    public class UpcomingLimitedPopupCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public UILabel NameLabel;

        [SerializeField]
        public UILabel TimeLeftLabel;

        [SerializeField]
        public UIButton Button;


        /// <summary>
        /// Set by Populate and read by the cell mediator when the row is clicked.
        /// </summary>
        internal IStaticDungeon StaticDungeon;

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            // The "as" cast yields null for an item that is not a dungeon, and the next line then
            // throws.
            StaticDungeon = item as IStaticDungeon;

            NameLabel.SetKey(StaticDungeon.DisplayName);
            // Fills the countdown at once instead of waiting for the next frame's Update.
            Update();
        }

        protected override void Update()
        {
            base.Update();

            // Cells that have not been populated yet skip the countdown.
            if (StaticDungeon != null)
            {
                TimeLeftLabel.text = string.Format(LocalizationModel.Instance.Get("UNLOCKS_IN_LABEL"), StaticDungeon.GetTimeTillStart());
            }
        }
    }
}
