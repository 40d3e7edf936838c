/*
 * Opens the world map at a castle's act by sending both the castle and its act to the act-loading
 * signal.
 */
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.worldmap;
using strange.extensions.signal.impl;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.common.commands
{
    public class DeepLinkCastleSignal : Signal<IStaticKohCastle> { }

    public class DeepLinkCastleCommand : Command
    {
        [Inject]
        public IStaticKohCastle StaticKohCastle { get; set; }
        [Inject]
        public WorldMapLoadActSignal WorldMapLoadActSignal { get; set; }
        [Inject]
        public IRemoteCastleModel RemoteCastleModel { get; set; }

        public override void Execute()
        {
            // The act is read from the castle, so the caller only has to supply the castle.
            var p = new WorldMapLoadActParams() {StaticAct = StaticKohCastle.Act, StaticKohCastle = StaticKohCastle}; 
            WorldMapLoadActSignal.Dispatch(p);
        }
    }
}
