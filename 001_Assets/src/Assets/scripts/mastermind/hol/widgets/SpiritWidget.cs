/*
 * Shows the player's spirit as progress toward its total, with both values taken from the player
 * in the RemoteDataModel singleton.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;

namespace Assets.scripts.mastermind.hol.widgets
{
    public class SpiritWidget : AbstractPlayerProgressWidget
    {
        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.Player.Spirit;
        }

        protected override long GetResourceTotal()
        {
            return RemoteDataModel.Instance.Player.TotalSpirit;
        }
    }
}
