/*
 * Supplies a wrap view's item count and fills each cell for its index.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.UI.wraptest
{
	public interface IMMWrapViewProvider
	{
		void CellForIndex(GameObject cell, MMWrapViewIndex index, IMMWrapViewLayout layout);
		int Total { get; }
	}
}
