using mastermind.gamedata.models.common;

namespace mastermind.hol.gamedata.models.item
{
	/// <summary>
	/// Anything a FlashInfo reports as earned; the source says where it came from and whether it
	/// was already claimed automatically.
	/// </summary>
	public interface IFlashInfoEarnedItem
	{
		Source Source { get; }
	}
}
