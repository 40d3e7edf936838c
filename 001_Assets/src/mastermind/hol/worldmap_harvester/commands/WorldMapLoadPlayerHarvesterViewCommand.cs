/*
 * Replaces the world map's battle details overlay with the player harvester details overlay for
 * the injected harvester. It fills the new overlay with the harvester and the world location, then
 * dispatches a signal with the harvester. It uses the popup manager bound under the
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
    public class WorldMapLoadPlayerHarvesterViewCommand : Command
    {
        [Inject]
        public PlayerHarvester PlayerHarvester { get; set; }

        [Inject]
        public IStaticWorldLocation WorldLocation { get; set; }

        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public WorldMapShowPlayerHarvesterViewSignal WorldMapShowPlayerHarvesterViewSignal { get; set; }


        public override void Execute()
        {
            // Mirrors WorldMapLoadHarvesterBattleDetailsViewCommand, which hides this overlay in
            // turn, so the two detail overlays are not shown together.
            PopupManager.HideOverlay<WorldMapHarvesterBattleDetailsView>();

            WorldMapHarvesterDetailsView harvesterView = PopupManager.LoadOverlay<WorldMapHarvesterDetailsView>();
            harvesterView.PopulatePlayerHarvester(PlayerHarvester, WorldLocation);

            WorldMapShowPlayerHarvesterViewSignal.Dispatch(PlayerHarvester);
        }
    }
}
