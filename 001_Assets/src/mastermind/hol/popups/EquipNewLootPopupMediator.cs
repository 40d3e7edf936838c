/*
 * Equips the item shown in the new-loot popup and closes the popup only once equipping succeeds. A
 * tap subscribes to the success signal and then dispatches the equip request. The success handler
 * unsubscribes itself before dismissing, so the popup stays open if no success arrives.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace mastermind.hol.popups
{
    public class EquipNewLootPopupMediator : Mediator
    {       
        [Inject]
        public EquipNewLootPopupView View { get; set; }

        [Inject]
        public EquipRequestSignal EquipRequestSignal { get; set; }
        
        [Inject]
        public EquipSuccessSignal EquipSuccessSignal { get; set; }
		
        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        public override void OnRegister()
        {  
            EventDelegate.Add(View.EquipButton.onClick, EquipNew);           
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.EquipButton.onClick, EquipNew);
        }

        private void EquipNew()
        {
            // Subscribing before the dispatch also catches a success signal raised during Dispatch
            // itself.
            EquipSuccessSignal.AddListener(EquipSuccess);
            EquipRequestSignal.Dispatch(View.PlayerEquipment);
        }

        private void EquipSuccess(int playerHeroStaticId)
        {
            // Removing the listener first means later successes do not reach this popup.
            EquipSuccessSignal.RemoveListener(EquipSuccess);
            PopupManager.DismissPopup<EquipNewLootPopupView>();
        }
    }
}
