/*
 * Contract for a scroll-view cell that fills itself from a ranked item of any IHolModel type.
 */
using mastermind.hol.gamedata.models.common;
namespace Assets.scripts.mastermind.UI
{
	public interface IGenericScrollViewCell
	{
		void Populate<T> (int rank, T item) where T : IHolModel;
	}
}
