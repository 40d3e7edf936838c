/*
 * Shows the player's soft currency count, read from the RemoteDataModel singleton.
 */
using mastermind.hol.gamedata.models;


namespace Assets.scripts.mastermind.hol.widgets
{
    public class SoftCurrencyWidget : AbstractPlayerResourceWidget {

		protected override long GetResourceCount()
		{
			return RemoteDataModel.Instance.Player.SoftCurrency;
		}
	}
}
