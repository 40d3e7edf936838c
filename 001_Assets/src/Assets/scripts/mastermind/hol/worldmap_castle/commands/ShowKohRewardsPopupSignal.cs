/*
 * Parameterless signal; the castle context maps it to ShowKohRewardsPopupCommand.
 */
namespace Assets.scripts.mastermind.hol.worldmap_castle.commands
{
    public class ShowKohRewardsPopupSignal : strange.extensions.signal.impl.Signal
    {
    }
}
