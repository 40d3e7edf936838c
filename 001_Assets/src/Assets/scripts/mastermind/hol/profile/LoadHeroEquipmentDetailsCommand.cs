/*
 * Picks which heroes tab to open for one piece of equipment, then asks for that equipment to be
 * shown on the hero, both taken from the injected load parameters. Equipped items open the Profile
 * tab and unequipped ones open the Inventory tab. The tab signal is always sent before the show
 * signal.
 */
using Assets.scripts.mastermind.hol.heroes;
using Assets.scripts.mastermind.hol.profile;
using mastermind.hol.main;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.profile
{
    public class LoadHeroEquipmentDetailsCommand : Command
    {

        [Inject]
        public LoadHeroesSignalParams LoadHeroesSignalParams { get; set; }

        [Inject]
        public HeroesShowHeroEquipmentSignal HeroesShowHeroEquipmentSignal { get; set; }

        [Inject]
        public HeroesSelectTabSignal HeroesSelectTabSignal { get; set; }

        public override void Execute()
        {
            // set TownHero selection tab
            if (LoadHeroesSignalParams.PlayerEquipment.IsEquipped())
            {
                HeroesSelectTabSignal.Dispatch(HeroesTabs.Profile, LoadHeroesSignalParams.PlayerEquipment);
            }
            else
            {
                // Unequipped equipment still goes along with the tab signal, the same as in the
                // equipped branch.
                HeroesSelectTabSignal.Dispatch(HeroesTabs.Inventory, LoadHeroesSignalParams.PlayerEquipment);
            }

            // show hero equipment profile on hero
            HeroesShowHeroEquipmentSignal.Dispatch(LoadHeroesSignalParams.PlayerEquipment);
        }
    }
}
