/*
 * Energy bar widget that reads the player's current and total energy and shows them as
 * count/total.
 */
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.widgets
{
    public class EnergyWidget : AbstractPlayerProgressWidget
    {
        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.Player.Energy;
        }

        protected override long GetResourceTotal()
        {
            return RemoteDataModel.Instance.Player.TotalEnergy;
        }
    }
}
