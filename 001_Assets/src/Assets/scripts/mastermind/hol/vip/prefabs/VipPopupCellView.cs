/*
 * Fills one row of the VIP popup's list with a VIP level's number, its localized name and
 * description, and its badge, and dims the text of levels the player hasn't reached.
 */
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.util;
using mastermind.hol.gamedata.models.common;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.vip.prefabs
{
    public class VipPopupCellView : View, IGenericScrollViewCell
    {
        private const float INACTIVE_ALPHA = 0.4f;

        [SerializeField]
        public MMAsyncSprite Icon;
        [SerializeField]
        public UILabel VipLevelLabel;
        [SerializeField]
        public UILabel DisplayNameLabel;
        [SerializeField]
        public UILabel DescriptonLabel;
        
        public IVipPopupCellModel Model;

        public void Populate<T>(int rank, T item) where T : IHolModel
        {
            // The scroll view hands items over as the generic model type, and anything that isn't
            // an IVipPopupCellModel throws here.
            Model = (IVipPopupCellModel) item;

            VipLevelLabel.text = Model.StaticVipLevel.Level.ToString();
            DisplayNameLabel.SetKey(Model.StaticVipLevel.DisplayName ?? string.Empty);
            DescriptonLabel.SetKey(Model.StaticVipLevel.Description);

            // Reached levels (player VIP level at or above this row's level) draw at full alpha
            // and the rest at 0.4, so a level 2 player sees the level 3 row dimmed.
            DisplayNameLabel.GetComponent<UIWidget>()
                .SetAlpha((Model.Player.VipLevel >= Model.StaticVipLevel.Level) ? 1f : INACTIVE_ALPHA);
            DescriptonLabel.GetComponent<UIWidget>()
                .SetAlpha((Model.Player.VipLevel >= Model.StaticVipLevel.Level) ? 1f : INACTIVE_ALPHA);

            VipUtil.LoadVipIcon(Icon, Model.StaticVipLevel, VipIconSize.Home);
        }
    }
}
