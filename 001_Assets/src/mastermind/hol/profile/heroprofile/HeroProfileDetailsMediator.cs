/*
 * Forwards each equipment pick from the profile details view's inventory to
 * HeroesShowHeroEquipmentSignal, so the chosen equipment is shown on the hero. The listener is
 * added on register and removed on remove, leaving no handler on the view once the mediator is
 * gone.
 */
using Assets.scripts.mastermind.hol.heroes;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using strange.extensions.mediation.impl;

namespace mastermind.hol.profile.heroprofile
{
    public class HeroProfileDetailsMediator : Mediator
    {
        [Inject]
        public HeroProfileDetailsView View { get; set; }

        [Inject]
        public HeroesShowHeroEquipmentSignal HeroesShowHeroEquipmentSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }


        public override void OnRegister()
        {
            base.OnRegister();
            View.InventoryEquipmentSelected.AddListener(OnInventoryEquipmentSelected);
        }

        public override void OnRemove()
        {
            View.InventoryEquipmentSelected.RemoveListener(OnInventoryEquipmentSelected);
            base.OnRemove();
        }

        private void OnInventoryEquipmentSelected(PlayerEquipment playerEquipment)
        {
            HeroesShowHeroEquipmentSignal.Dispatch(playerEquipment);
        }
    }
}
