/*
 * Prompt popup view exposing only the Confirm button that UpgradeEquipmentPromptPopupMediator
 * listens to.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups.equipment
{
    public class UpgradeEquipmentPromptPopupView : Assets.scripts.mastermind.UI.PopupView
    {
        [SerializeField]
        public UIButton ConfirmButton;
    }
}
