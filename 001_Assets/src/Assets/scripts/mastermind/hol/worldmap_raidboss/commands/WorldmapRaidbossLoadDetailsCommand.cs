/*
 * Opens the boss details overlay for a boss selected on the world map. It picks the raid boss view
 * or the personal boss view from the dungeon type and fills it with the boss list model, the
 * battle and its world location. It then dispatches a signal that the details were shown.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_personalboss.models;
using Assets.scripts.mastermind.hol.worldmap_personalboss.views;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using Assets.scripts.mastermind.hol.worldmap_raidboss.views;
using strange.extensions.command.impl;
using mastermind.hol.gamedata.models.dungeon;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.commands
{
    internal class WorldmapRaidbossLoadDetailsCommand : Command
    {
        [Inject]
        public IBossListDisplayModel Model { get; set; }

        [Inject]
        public IBossBattleDisplayModel Battle { get; set; }

        [Inject]
        public IStaticWorldLocation WorldLocation { get; set; }

        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public WorldMapOnBossDetailsShownSignal WorldMapOnBossDetailsShownSignal { get; set; }

        public override void Execute()
        {
            // Any other dungeon type opens no overlay, but the shown signal at the end is still
            // dispatched with the battle.
            if (Model.StaticDungeon.Type == DungeonType.RaidBoss)
            {
                // The popup manager used here is the one injected under the world map popup
                // manager key, not the general one.
                var raidbossDetailsView = PopupManager.LoadOverlay<WorldmapRaidbossDetailsView>();
                raidbossDetailsView.Populate(Model, Battle, WorldLocation);
            }
            else if (Model.StaticDungeon.Type == DungeonType.Personal)
            {
                var raidbossDetailsView = PopupManager.LoadOverlay<WorldmapPersonalbossDetailsView>();
                raidbossDetailsView.Populate(Model, Battle, WorldLocation);
            }

            WorldMapOnBossDetailsShownSignal.Dispatch(Battle);
        }
    }
}
