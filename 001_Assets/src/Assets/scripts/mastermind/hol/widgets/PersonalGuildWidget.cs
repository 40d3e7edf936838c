/*
 * Displays the player's personal guild currency as a single count, read from the RemoteDataModel
 * singleton.
 */
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class PersonalGuildWidget : AbstractPlayerResourceWidget
    {
        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.Player.PersonalGuildCurrency;
        }
    }
}
