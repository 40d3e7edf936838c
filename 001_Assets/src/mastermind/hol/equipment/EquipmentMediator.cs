/*
 * Connects the equipment view to two actions. A details signal loads a piece of equipment beside
 * the one it would be compared with, and the sell button opens a salvage confirmation for the
 * equipment the view currently holds. OnRegister and OnRemove add and remove the same listener and
 * click handler, so after removal the mediator reacts to neither.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups.equipment;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.main;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.extensions.pool.impl;

using System.Linq;

namespace mastermind.hol.equipment
{
    public class EquipmentMediator : Mediator
    {
        [Inject]
        public EquipmentView View { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public ViewEquipmentDetailsSignal ViewEquipmentDetailsSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            ViewEquipmentDetailsSignal.AddListener(LoadEquipmentDetails);
            EventDelegate.Add(View.SellButton.onClick, OnSellClick);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.SellButton.onClick, OnSellClick);
            ViewEquipmentDetailsSignal.RemoveListener(LoadEquipmentDetails);
        }

        private void OnSellClick()
        {
            // The popup receives View.PlayerEquipment, so it confirms whatever equipment the view
            // last loaded.
            var popup = PopupManager.LoadPopup<SalvageConfirmPopupView>(Popups.SalvageConfirm, false);
            popup.Populate(View.PlayerEquipment);
        }

        public void LoadEquipmentDetails(PlayerEquipment playerEquipment)
        {
            if (playerEquipment != null)
            {
                // The hero is found by matching its class to the equipment's hero class. If
                // playerEquipment is null or the player owns no hero of that class, nothing is
                // loaded.
                var playerHero = RemoteDataModel.PlayerHeroList.Heroes.FirstOrDefault(hero => hero.StaticHero.Id == playerEquipment.StaticEquipment.HeroClass.Id);

                if (playerHero != null)
                {
                    //filter the equipments that belong to the player's hero, ex.equipments (archer class, knight class, mage class)
                    var playerEquipments = RemoteDataModel.PlayerEquipmentForHero(playerHero.StaticId);
                    //from the filtered equipments, get those that have equipmentslot that is the same with the currently viewed playerEquipment
                    var equipmentToBeCompared = playerEquipments.SingleOrDefault(equipment => equipment.StaticEquipment.Slot.Id == playerEquipment.StaticEquipment.Slot.Id);
                    // The hero's own piece in that slot (or null when none matches) is passed
                    // first and the viewed piece second, so the view shows one against the other
                    // in the details layout.
                    View.LoadEquipment(equipmentToBeCompared, playerEquipment, EquipmentViewConfig.DetailsView, false);
                }
            }
        }
    }
}
