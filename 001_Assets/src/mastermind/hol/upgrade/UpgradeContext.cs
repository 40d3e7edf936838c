/*
 * Wires the equipment upgrade screen into the strange framework and keeps it in sync with upgrade
 * results. UpgradeContext binds the evolve-selected signal as a singleton that triggers
 * UpgradeEvolveEquipmentCommand, maps the upgrade views to their mediators and runs
 * UpgradeStartupCommand on start. UpgradeMediator listens for enhance and evolve completion and
 * pushes the returned equipment into UpgradeView, which forwards it to both the enhance and the
 * evolve panels. A successful evolve of an equipped non-talisman item also asks the town to
 * refresh that hero.
 */
using UnityEngine;

using mastermind.hol.main;
using mastermind.hol.common;

using strange.extensions.command.api;
using Assets.scripts.mastermind.hol.upgrade_enhance;
using Assets.scripts.mastermind.hol.upgrade_evolve;

namespace mastermind.hol.upgrade
{
    /// <summary>
    /// Carries the chosen equipment; dispatching it runs UpgradeEvolveEquipmentCommand through the
    /// command binding in mapBindings.
    /// </summary>
    public class UpgradeEvolveEquipmentSelectedSignal : strange.extensions.signal.impl.Signal<gamedata.models.equipment.PlayerEquipment> {}

	public class UpgradeContext : BaseContext
	{
		public UpgradeContext(MonoBehaviour contextView) : base(contextView)
		{
		}

		override protected void mapBindings()
		{
			base.mapBindings();

            injectionBinder.Bind<UpgradeEvolveEquipmentSelectedSignal>().ToSingleton();

			mediationBinder.Bind<UpgradeView>().To<UpgradeMediator>();
            mediationBinder.Bind<UpgradeEnhanceView>().To<UpgradeEnhanceMediator>();
            mediationBinder.Bind<UpgradeEvolveView>().To<UpgradeEvolveMediator>();
            mediationBinder.Bind<UpgradeEvolveMaterialCellView>().To<UpgradeEvolveMaterialCellMediator>();

            commandBinder.Bind<UpgradeEvolveEquipmentSelectedSignal>().To<UpgradeEvolveEquipmentCommand>();
            commandBinder.Bind<StartSignal>().To<UpgradeStartupCommand>();
		}
	}

    class UpgradeMediator : strange.extensions.mediation.impl.Mediator
	{
        #region properties

        [Inject]
        public UpgradeEnhanceEquipmentCompleteSignal UpgradeEnhanceEquipmentCompleteSignal { get; set; }

        [Inject]
        public UpgradeEvolveEquipmentCompleteSignal UpgradeEvolveEquipmentCompleteSignal { get; set; }

        [Inject]
        public UpgradeView View { get; set; }

        [Inject]
        public TownRefreshHeroSignal TownRefreshHeroSignal { get; set; }

        #endregion

        /// <summary>
        /// Each subscription here is mirrored by a removal in OnRemove, so a removed view leaves no
        /// listener behind.
        /// </summary>
        public override void OnRegister()
        {
            EventDelegate.Add(View.EvolveToggle.onChange, EvolveTabTapped);

            UpgradeEnhanceEquipmentCompleteSignal.AddListener(OnEnhanceEquipmentComplete);
            UpgradeEvolveEquipmentCompleteSignal.AddListener(OnEvolveEquipmentComplete);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.EvolveToggle.onChange, EvolveTabTapped);

            UpgradeEnhanceEquipmentCompleteSignal.RemoveListener(OnEnhanceEquipmentComplete);
            UpgradeEvolveEquipmentCompleteSignal.RemoveListener(OnEvolveEquipmentComplete);
        }

        private void OnEnhanceEquipmentComplete(gamedata.models.equipment.PlayerEquipment newPlayerEquipment)
        {
            View.PopulatePlayerEquipment(newPlayerEquipment);
        }

        private void OnEvolveEquipmentComplete(bool success, gamedata.models.equipment.PlayerEquipment newPlayerEquipment)
        {
            // A failed evolve leaves the view unchanged.
            if (success)
            {
                View.PopulatePlayerEquipment(newPlayerEquipment);

                // Talisman items are not matched to a hero here; for other slots the hero is found
                // by the equipment's hero class id and refreshed in town only if the evolved item
                // is currently equipped on it.
                if (newPlayerEquipment.StaticEquipment.Slot.Type != mastermind.hol.gamedata.models.equipment.SlotType.Talisman)
                {
                    var playerHero = gamedata.models.RemoteDataModel.Instance.GetPlayerHero(newPlayerEquipment.StaticEquipment.HeroClass.Id);
                    if (playerHero.IsEquippedOnHero(newPlayerEquipment))
                    {
                        TownRefreshHeroSignal.Dispatch(playerHero);
                    }
                }
            }
        }

        private void EvolveTabTapped()
        {
            // onChange also fires when the toggle turns off, so the evolve panel is repopulated
            // only when the tab becomes selected.
            if (View.EvolveToggle.value)
            {
                View.UpgradeEvolveView.Populate(View.PlayerEquipment);
            }
        }
    }

    public class UpgradeView : strange.extensions.mediation.impl.View
    {
        [SerializeField]
        public UIToggle EnhanceToggle;

        [SerializeField]
        public UIToggle EvolveToggle;

        [SerializeField]
        public UIButton BackButton;

        [SerializeField]
        public UpgradeEnhanceView UpgradeEnhanceView;

        [SerializeField]
        public UpgradeEvolveView UpgradeEvolveView;

        public gamedata.models.equipment.PlayerEquipment PlayerEquipment;

        public void PopulatePlayerEquipment(gamedata.models.equipment.PlayerEquipment playerEquipment)
        {
            // A null equipment is ignored, and the equipment shown before stays in place.
            if (playerEquipment != null)
            {
                PlayerEquipment = playerEquipment;

                UpgradeEnhanceView.Populate(PlayerEquipment);
                UpgradeEvolveView.Populate(PlayerEquipment);
            }
        }
    }
}
