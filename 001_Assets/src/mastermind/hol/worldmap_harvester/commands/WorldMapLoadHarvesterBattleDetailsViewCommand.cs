/*
 * Replaces the world map's player harvester details overlay with the battle details overlay for
 * the injected battle list item. It fills the new overlay with the item and the world location,
 * then dispatches a signal with the item. It uses the popup manager bound under the
 * WorldMapPopupManager key.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.worldmap_harvester.views;
using strange.extensions.command.impl;

namespace mastermind.hol.worldmap_harvester.commands
{
    public class WorldMapLoadHarvesterBattleDetailsViewCommand : Command
    {
        [Inject]
        public PlayerHarvesterBattleListItem PlayerHarvesterBattleListItem { get; set; }

        [Inject]
        public IStaticWorldLocation WorldLocation { get; set; }

        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public WorldMapShowPvpHarvesterViewSignal WorldMapShowPvpHarvesterViewSignal { get; set; }


        public override void Execute()
        {
            // Hiding the other details overlay first means only one kind of harvester overlay is
            // open; the player harvester command does the reverse.
            PopupManager.HideOverlay<WorldMapHarvesterDetailsView>();

            WorldMapHarvesterBattleDetailsView harvesterView = PopupManager.LoadOverlay<WorldMapHarvesterBattleDetailsView>();
            harvesterView.PopulateBattleListItem(PlayerHarvesterBattleListItem, WorldLocation);

            // Dispatched after the overlay is filled, so listeners see it already populated.
            WorldMapShowPvpHarvesterViewSignal.Dispatch(PlayerHarvesterBattleListItem);
        }
    }
}
