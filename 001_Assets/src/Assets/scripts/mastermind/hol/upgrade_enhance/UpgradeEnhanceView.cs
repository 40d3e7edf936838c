/*
 * Holds the enhance screen's widgets for its mediator and turns button taps and Populate calls
 * into signals. The enhance button listener is added in OnEnable and removed in OnDisable, so taps
 * are dispatched only while the view is enabled.
 */
using UnityEngine;

using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.profile.inventory;
using mastermind.hol.upgrade_enhance;

using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.upgrade_enhance
{
    public class UpgradeEnhanceView : View
    {
        [SerializeField] public UpgradeEnhanceEquipmentView MainItem;

        [SerializeField] public UIButton EnhanceButton;

        [SerializeField] public UILabel EnhanceButtonLabel;

        [SerializeField] public InventoryView Inventory;

        [SerializeField] public GameObject SelectMaterialsLabel;
        
        [SerializeField] public GameObject AtMaxLevelLabel;

        internal Signal EnhanceTappedSignal = new Signal();
        internal Signal<PlayerEquipment> OnPlayerEquipmentLoaded = new Signal<PlayerEquipment>();

        private void OnEnhanceTapped()
        {
            EnhanceTappedSignal.Dispatch();
        }

        void OnEnable()
        {
            EventDelegate.Add(EnhanceButton.onClick, OnEnhanceTapped);
        }

        void OnDisable()
        {
            EventDelegate.Remove(EnhanceButton.onClick, OnEnhanceTapped);
        }

        /// <summary>
        /// Callers pass the equipment to enhance here; the screen setup happens in whatever listens
        /// on OnPlayerEquipmentLoaded.
        /// </summary>
        public void Populate(PlayerEquipment playerEquipment)
        {
            OnPlayerEquipmentLoaded.Dispatch(playerEquipment);
        }
    }
}
