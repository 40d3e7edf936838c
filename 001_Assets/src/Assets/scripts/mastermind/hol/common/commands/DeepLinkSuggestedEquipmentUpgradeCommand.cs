/*
 * Chooses one piece of equipment to suggest upgrading and opens the heroes screen on it. It first
 * scans the equipment of every hero in the player's hero list and keeps the piece below its max
 * level with the highest PowerScore, remembering the hero it came from. Only if none is found does
 * it scan the whole equipment list and then look up a hero whose class matches that piece. The
 * signal may carry null equipment and hero id 0 when nothing qualifies.
 */
using mastermind.hol.main;
using strange.extensions.command.impl;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using System.Linq;

namespace Assets.scripts.mastermind.hol.common.commands
{
    public class DeepLinkSuggestedEquipmentUpgradeCommand : Command
    {
        [Inject]
        public LoadHeroesSignal LoadHeroesSignal { get; set; }

        public override void Execute()
        {
            var heroList = RemoteDataModel.Instance.PlayerHeroList.Heroes;
            PlayerHero highestPowerScoreHero = null;
            PlayerEquipment enhanceEquipment = null;

            foreach (var hero in heroList)
            {
                foreach (var equipment in RemoteDataModel.Instance.PlayerEquipmentForHero(hero.StaticId))
                {
                    if (equipment.Level < equipment.StaticEquipment.MaxLevel)
                    {
                        // Only a strictly greater PowerScore replaces the pick, so among equal
                        // scores the first one found stays: with upgradable scores 40, 45 and 45,
                        // the first 45 is kept. Pieces already at MaxLevel are never chosen.
                        if (enhanceEquipment == null || enhanceEquipment.PowerScore < equipment.PowerScore)
                        {
                            enhanceEquipment = equipment;
                            highestPowerScoreHero = hero;
                        }
                    }
                }
            }

            if (enhanceEquipment == null)
            {
                var equipments = RemoteDataModel.Instance.PlayerEquipmentList.GetEquipments();
                foreach (var equipment in equipments)
                {
                    if (equipment.Level < equipment.StaticEquipment.MaxLevel)
                    {
                        if (enhanceEquipment == null || enhanceEquipment.PowerScore < equipment.PowerScore)
                        {
                            enhanceEquipment = equipment;
                        }
                    }
                }

                if (enhanceEquipment != null)
                {
                    // Matches by hero class, so this yields the first owned hero of that class, or
                    // null if the player owns none.
                    highestPowerScoreHero = RemoteDataModel.Instance.PlayerHeroList.Heroes.FirstOrDefault(x => x.StaticHero.Id == enhanceEquipment.StaticEquipment.HeroClass.Id);
                }
            }

            // LoadHeroes
            LoadHeroesSignal.Dispatch(new LoadHeroesSignalParams
            {
                PlayerEquipment = enhanceEquipment,
                PlayerHeroStaticId = highestPowerScoreHero != null ? highestPowerScoreHero.StaticId : 0
            });
        }
    }
}
