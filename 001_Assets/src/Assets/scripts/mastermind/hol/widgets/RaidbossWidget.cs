/*
 * Shows raid boss energy as the player's current value measured against its total, with both
 * values read from the RemoteDataModel singleton.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class RaidbossWidget : AbstractPlayerProgressWidget
    {
        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.Player.RaidBossEnergy;
        }

        protected override long GetResourceTotal()
        {
            return RemoteDataModel.Instance.Player.TotalRaidbossEnergy;
        }
    }
}
