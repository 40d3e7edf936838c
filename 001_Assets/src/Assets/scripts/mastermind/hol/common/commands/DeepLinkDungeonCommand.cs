/*
 * Sends a world-map deep link to the loading signal that fits the dungeon type in the injected
 * parameters. The checks run in order and the first match wins. Nightmare loads a fight. World
 * boss, personal boss, harvester, the two lord's keep types and limited each have their own
 * signal. Any other dungeon whose IsLimited is true also goes to the limited signal, and every
 * remaining dungeon loads the standard world map.
 */
using mastermind.core;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.main;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.common.commands
{
    public class DeepLinkDungeonCommand : Command
    {
        [Inject]
        public LoadWorldMapSignalParams LoadWorldMapSignalParams { get; set; }
        [Inject]
        public LoadWorldMapLimitedSignal LoadWorldMapLimitedSignal { get; set; }
        [Inject]
        public LoadWorldMapSignal LoadWorldMapSignal { get; set; }
        [Inject]
        public LoadFightSignal LoadFightSignal { get; set; }
        [Inject]
        public LoadWorldmapRaidbossSignal LoadWorldmapRaidbossSignal { get; set; }
        [Inject]
        public LoadWorldMapPersonalbossSignal LoadWorldMapPersonalbossSignal { get; set; }
        [Inject]
        public LoadWorldMapHarvesterSignal LoadWorldMapHarvesterSignal { get; set; }
        [Inject]
        public LoadWorldMapCastleSignal LoadWorldMapCastleSignal { get; set; }

        public override void Execute()
        {
            // StaticDungeon must be set, because each branch reads its Type.
            if (LoadWorldMapSignalParams.StaticDungeon.Type == DungeonType.Nightmare)
            {
                // No parameters are passed, so the fight loader is told nothing about which
                // dungeon this is.
                LoadFightSignal.Dispatch();
            }
            else if (LoadWorldMapSignalParams.StaticDungeon.Type == DungeonType.WorldBoss)
            {
                LoadWorldmapRaidbossSignal.Dispatch( LoadWorldMapSignalParams);
            }
            else if (LoadWorldMapSignalParams.StaticDungeon.Type == DungeonType.PersonalBoss)
            {
                LoadWorldMapPersonalbossSignal.Dispatch(LoadWorldMapSignalParams);
            }
            else if (LoadWorldMapSignalParams.StaticDungeon.Type == DungeonType.Harvester)
            {
                LoadWorldMapHarvesterSignal.Dispatch(LoadWorldMapSignalParams);
            }
            else if (LoadWorldMapSignalParams.StaticDungeon.Type == DungeonType.LordsKeep || LoadWorldMapSignalParams.StaticDungeon.Type == DungeonType.LordsKeepIntro)
            {
                LoadWorldMapCastleSignal.Dispatch(LoadWorldMapSignalParams);
            }
            else if (LoadWorldMapSignalParams.StaticDungeon.Type == DungeonType.Limited)
            {
                LoadWorldMapLimitedSignal.Dispatch(LoadWorldMapSignalParams);
            }
            else if (LoadWorldMapSignalParams.StaticDungeon.IsLimited() )
            {
                LoadWorldMapLimitedSignal.Dispatch( LoadWorldMapSignalParams);
            }
            else
            {
                LoadWorldMapSignal.Dispatch(LoadWorldMapSignalParams);
            }
        }
    }

}
