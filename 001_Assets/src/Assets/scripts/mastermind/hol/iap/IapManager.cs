using mastermind.hol.gamedata.models.iap;

namespace Assets.scripts.mastermind.hol.iap
{
	/// <summary>
	/// Holds the billing implementation the game talks to.
	/// </summary>
	public class IapManager
	{
		private static IIapManager _instance = null;
		public static IIapManager Instance
		{
			get {
				// Creates the Google Play billing manager on first read.
				if (_instance == null)
				{
					_instance = new IapManagerGoogle();
				}
				return _instance;
			}
		}
	}
}
