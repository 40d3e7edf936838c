/*
 * Two popup views that hold detail views. EquipmentPopupView only exposes its EquipmentView, and
 * MaterialPopupView passes a player item to its MaterialView to show the material's details.
 */
using UnityEngine;
using mastermind.hol.equipment;

namespace Assets.scripts.mastermind.hol.popups.equipment
{
    public class EquipmentPopupView : Assets.scripts.mastermind.UI.PopupView
    {
        [SerializeField]
        public EquipmentView EquipmentView;
    }

    public class MaterialPopupView : Assets.scripts.mastermind.UI.PopupView
    {
        [SerializeField]
        public MaterialView MaterialView;

        public void LoadMaterial (global::mastermind.hol.gamedata.models.item.PlayerItem material)
        {
            MaterialView.ShowMaterialDetails (material);
        }
    }
}
