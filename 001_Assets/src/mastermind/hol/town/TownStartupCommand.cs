/*
 * Turns world map nodes on at town startup by dispatching the toggle signal with true.
 */
using mastermind.hol.main;

namespace mastermind.hol.town
{
    public class TownStartupCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

        public override void Execute()
        {
            WorldMapToggleNodesSignal.Dispatch(true);
        }
    }
}
