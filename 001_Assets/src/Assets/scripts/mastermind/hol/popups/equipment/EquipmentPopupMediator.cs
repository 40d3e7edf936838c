/*
 * Mediator that only receives the injected EquipmentPopupView and adds no behaviour.
 */
using strange.extensions.mediation.impl;


namespace Assets.scripts.mastermind.hol.popups.equipment
{
    public class EquipmentPopupMediator : Mediator
    {

        [Inject]
        public EquipmentPopupView View { get; set; }
    }
}
