/*
 * Confirmation popup that shows one piece of equipment's name and icon. It keeps the equipment for
 * SalvageConfirmPopupMediator to send when Sell is tapped.
 */
using UnityEngine;
using mastermind.hol.gamedata.models.equipment;

namespace Assets.scripts.mastermind.hol.popups.equipment
{
    public class SalvageConfirmPopupView : Assets.scripts.mastermind.UI.PopupView
    {
        [SerializeField]
        public UILabel NameLabel;

        [SerializeField]
        public Assets.scripts.mastermind.UI.MMAsyncSprite Icon;

        [SerializeField]
        public UIButton SellButton;

        /// <summary>
        /// Set only by Populate, so it is null until the popup is populated.
        /// </summary>
        internal PlayerEquipment PlayerEquipment { get; set; }

        public void Populate (PlayerEquipment playerEquipment)
        {
            PlayerEquipment = playerEquipment;

            NameLabel.SetKey(playerEquipment.StaticEquipment.DisplayName);
            Icon.PopulateAsyncSprite (playerEquipment.StaticEquipment.Icon);
        }
    }
}
