/*
 * Shows the player's stamina as progress toward its total, with both values taken from the player
 * in the RemoteDataModel singleton.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;

namespace Assets.scripts.mastermind.hol.widgets
{
    public class StaminaWidget : AbstractPlayerProgressWidget
    {
        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.Player.Stamina;
        }

        protected override long GetResourceTotal()
        {
            return RemoteDataModel.Instance.Player.TotalStamina;
        }
    }
}
