/*
 * Shows player power as a single count, computed by RemoteDataModel.GetPlayerPower.
 */
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.widgets
{
	public class PlayerPowerWidget : AbstractPlayerResourceWidget 
	{
		protected override long GetResourceCount()
		{
			return RemoteDataModel.Instance.GetPlayerPower();
		}
	}
}
