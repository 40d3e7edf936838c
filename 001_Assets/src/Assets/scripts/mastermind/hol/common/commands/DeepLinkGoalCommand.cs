/*
 * Sends the player to the screen where a goal can be progressed. It tries three strategies in a
 * fixed order and stops at the first that dispatches a signal: a SourceType requirement constraint
 * first, then a Dungeon constraint, then the goal's own RequirementType. Each helper returns true
 * only when it dispatched something. If all three decline, the command only logs an error with the
 * goal's id and name. Every target screen is reached through an injected load signal, so the
 * screens themselves are opened by whoever listens to those signals.
 */
using Assets.scripts.mastermind.hol.net;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.requirement;
using mastermind.hol.main;
using strange.extensions.command.impl;
using System.Linq;

namespace Assets.scripts.mastermind.hol.common.commands
{
    public class DeepLinkGoalCommand : Command
    {
        [Inject]
        public IStaticGoal StaticGoal { get; set; }

        [Inject]
        public DeepLinkDungeonSignal DeepLinkDungeonSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public LoadFightSignal LoadFightSignal { get; set; }

        [Inject]
        public LoadWorldMapHarvesterSignal LoadWorldMapHarvesterSignal { get; set; }

        [Inject]
        public LoadWorldMapSignal LoadWorldMapSignal { get; set; }

        [Inject]
        public LoadWorldMapLimitedSignal LoadWorldMapLimitedSignal { get; set; }

        [Inject]
        public LoadHeroesSignal LoadHeroesSignal { get; set; }

        [Inject]
        public LoadWorldmapRaidbossSignal LoadWorldmapRaidbossSignal { get; set; }

        [Inject]
        public LoadWorldMapPersonalbossSignal LoadWorldMapPersonalbossSignal { get; set; }

        [Inject]
        public LoadWorldMapCastleSignal LoadWorldMapCastleSignal { get; set; }

        [Inject]
        public DeepLinkSuggestedEquipmentUpgradeSignal DeepLinkSuggestedEquipmentUpgradeSignal { get; set; }

        /// <summary>
        /// The order decides ties: a goal with both a source type and a dungeon constraint goes by
        /// its source type, and the requirement type is consulted only when neither constraint led
        /// anywhere.
        /// </summary>
        public override void Execute()
        {
            var success = DeepLinkSourceType();

            if (!success)
            {
                success = DeepLinkDungeon();
            }

            if (!success)
            {
                success = DeepLinkRequirementType();
            }

            if (!success)
            {
                Logger.Error("Unable to deeplink goal id:{0} name:{1}", StaticGoal.Id, StaticGoal.DisplayName);
            }
        }

        private bool DeepLinkSourceType()
        {
            var success = false;
            // Find returns the first constraint of this type, so any further SourceType
            // constraints are ignored, and only the first of its values is read below.
            var constraint = StaticGoal.RequirementConstraints.Find(x => x.Type == RequirementContstraintType.SourceType);

            if (constraint != null)
            {
                // Success is assumed once a constraint exists, and the default branch turns it
                // back off, so a source type value not listed below lets Execute fall through to
                // the dungeon strategy.
                success = true;
                // Must meet source type requirement, just go to the place
                int sourceType = int.Parse(constraint.Values[0].ToString());
                // The value is held as an object and parsed through its string form; several
                // values share one branch, for example 14 and 15 both open the harvester map.
                switch (sourceType)
                {
                    // Fight deeplink
                    case 2:
                        LoadFightSignal.Dispatch();
                        break;

                    // Harvester deeplink
                    case 14:
                    case 15:
                        var loadWorldMapSignalParams = new LoadWorldMapSignalParams
                        {
                            
                        };

                        LoadWorldMapHarvesterSignal.Dispatch(loadWorldMapSignalParams);
                        break;


                    // Raid boss
                    case 20:
                    case 21:
                        LoadWorldmapRaidbossSignal.Dispatch(new LoadWorldMapSignalParams());
                        break;

                    // Personal Boss
                    case 27:
                    case 28:
                        LoadWorldMapPersonalbossSignal.Dispatch(new LoadWorldMapSignalParams());
                        break;

                    // PVE Castle
                    case 26:
                    case 29:
                        LoadWorldMapCastleSignal.Dispatch(new LoadWorldMapSignalParams());
                        break;

                    default:
                        success = false;
                        break;

                }

            }

            return success;
        }

        private bool DeepLinkDungeon()
        {
            var constraint = StaticGoal.RequirementConstraints.Find(x => x.Type == RequirementContstraintType.Dungeon);

            if (constraint != null)
            {
                // Dungeon ids are tried in listed order, and the first one that exists in static
                // data and is active wins. Ids that resolve to null or to an inactive dungeon are
                // skipped, so with ids [5, 9] where 5 is inactive, dungeon 9 is opened. The method
                // returns false when the constraint is absent or no listed dungeon qualifies.
                foreach (var dungeonId in constraint.Values)
                {
                    var dungeon = StaticDataModel.Instance.Get<IStaticDungeon>(int.Parse(dungeonId.ToString()));
                    if (dungeon != null && dungeon.IsActive())
                    {
                        var loadParams = new LoadWorldMapSignalParams();
                        loadParams.StaticDungeon = dungeon;
                        DeepLinkDungeonSignal.Dispatch(loadParams);
                        return true;
                    }
                }
            }
            return false;
        }

        private bool DeepLinkRequirementType()
        {
            var success = true;
            // Unlike the source type path, this reads the goal's RequirementType property rather
            // than a constraint; any type not listed here makes it return false.
            switch (StaticGoal.RequirementType)
            {
                case RequirementType.Fight:
                    // Picks the available normal dungeon with the highest DisplayOrder: with
                    // display orders 1, 3 and 2, the dungeon with 3 is opened. OrderByDescending
                    // keeps the original order among equal values, so a tie goes to the dungeon
                    // listed first.
                    var dungeon = StaticDungeon
                        .GetAvailbleNormalDungeons()
                        .OrderByDescending(x => x.DisplayOrder)
                        .First();
                    LoadWorldMapSignal.Dispatch(new LoadWorldMapSignalParams { StaticDungeon = dungeon });
                    break;
                case RequirementType.LimitedFight:
                    LoadWorldMapLimitedSignal.Dispatch(new LoadWorldMapSignalParams());
                    break;
                case RequirementType.HeroSlot:
                    LoadHeroesSignal.Dispatch(new LoadHeroesSignalParams());
                    break;
                case RequirementType.EquipmentUpgrade:
                    DeepLinkSuggestedEquipmentUpgradeSignal.Dispatch();
                    break;
                case RequirementType.NormalFightRaidBoss:
                    LoadWorldmapRaidbossSignal.Dispatch(new LoadWorldMapSignalParams());
                    break;
                case RequirementType.NormalFightHarvester:
                    LoadWorldMapHarvesterSignal.Dispatch(new LoadWorldMapSignalParams());
                    break;
                default:
                    success = false;
                    break;
            }
            return success;
        }
    }
}
