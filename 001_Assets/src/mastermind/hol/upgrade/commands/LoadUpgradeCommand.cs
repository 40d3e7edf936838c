/*
 * Opens the equipment upgrade screen for one piece of player equipment. It first registers two
 * back-button entries. It then loads the upgrade level and, once that is loaded, fills its view
 * with the equipment as looked up in the player equipment list and selects the enhance or evolve
 * tab according to ReadyToEvolve.
 */
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.main;
using strange.extensions.command.impl;
using System.Linq;

namespace mastermind.hol.upgrade.commands
{
    public class LoadUpgradeCommand : Command
    {
        #region Properties
        [Inject("ContentSceneManager")]
        public ISceneManager ContentSceneManager { get; set; }

        [Inject]
        public PlayerEquipment PlayerEquipment { get; set; }

        [Inject]
        public bool ReadyToEvolve { get; set; }

        [Inject]
        public LoadUpgradeSignal LoadUpgradeSignal { get; set; }

		[Inject]
		public BackButtonNavSignal BackButtonNavSignal { get; set; }

		[Inject]
		public LoadHeroesSignal LoadHeroesSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }
        #endregion

		// Look up the playerhero for the player equipment so we can navigate back to it from the upgrade
        private gamedata.models.hero.PlayerHero GetPlayerHeroFromEquipment()
        {
            // Compares the equipment's hero class id with each hero's static id and returns the
            // first match, or null if none matches.
            return RemoteDataModel.PlayerHeroList.Heroes.FirstOrDefault(x => x.StaticHero.Id == PlayerEquipment.StaticEquipment.HeroClass.Id);
        }

        /// <summary>
        /// Both back-button entries hold lambdas that run only when that entry is used, so the hero
        /// lookup happens at navigation time; the second entry reloads the heroes screen and then
        /// re-dispatches LoadUpgradeSignal with the same equipment and flag to reopen this screen.
        /// </summary>
        public override void Execute()
        {
            // If we're backing out of the equipment upgrade screen to the equipment details screen
            BackButtonNavSignal.Dispatch(new BackButtonNav() { Name = "LoadHeroEquipmentDetailsSignal", 
                Action = () => LoadHeroesSignal.Dispatch(new LoadHeroesSignalParams() { PlayerHeroStaticId = GetPlayerHeroFromEquipment().StaticId, PlayerEquipment = PlayerEquipment })
            });
            
			// If we're backing out of the upgrade screen to the heroes list
			BackButtonNavSignal.Dispatch(new BackButtonNav() { Name = "LoadHeroes/LoadUpgradeSignal",
                Action = () => { LoadHeroesSignal.Dispatch(new LoadHeroesSignalParams() { PlayerEquipment = PlayerEquipment, PlayerHeroStaticId = GetPlayerHeroFromEquipment().StaticId }); LoadUpgradeSignal.Dispatch(PlayerEquipment, ReadyToEvolve); }
            });

            ContentSceneManager.LoadLevel("upgrade", delegate(UnityEngine.GameObject gameObject)
            {
                var upgradeContext = gameObject.GetComponentInChildren<UpgradeView>();
				var playerEquipment = RemoteDataModel.PlayerEquipmentList.GetEquipment(PlayerEquipment);

                upgradeContext.PopulatePlayerEquipment(playerEquipment);

                // Exactly one tab is turned on: evolve when ReadyToEvolve is true, and enhance
                // otherwise.
                upgradeContext.EnhanceToggle.value = !ReadyToEvolve;
                upgradeContext.EvolveToggle.value = ReadyToEvolve;

                BgGradientManager.SetVisible(true);
            }, null, false);
        }
    }
}
