/*
 * Shows the player's trophy count, read from the RemoteDataModel singleton.
 */
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class TrophiesWidget : AbstractPlayerResourceWidget
    {
        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.Player.Trophies;
        }
    }
}
