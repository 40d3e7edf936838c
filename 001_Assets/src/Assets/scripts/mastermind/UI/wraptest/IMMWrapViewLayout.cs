/*
 * Declares the layout side of a wrapping scroll view. It turns a scroll offset and the cell and
 * scroll bounds into visible MMWrapViewIndex values, their positions, padding and min and max, and
 * maps each index to a data item out of total.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.mastermind.UI.wraptest
{
	public interface IMMWrapViewLayout
	{
		int GetDataIndex(MMWrapViewIndex wrapViewIndex, int total);
		List<MMWrapViewIndex>GetVisibleIndicies(Vector2 offset, Bounds cellBounds, Bounds scrollBounds);
		MMWrapViewIndex? MaxIndex(Bounds cellBounds, Bounds scrollBounds, int total);
		int MaxRow { get; }
		MMWrapViewIndex? MinIndex(Bounds cellBounds, Bounds scrollBounds, int total);
		List<MMWrapViewIndex>PadIndicies(List<MMWrapViewIndex>indicies, int amount, UIScrollView.Movement movement);
		Vector2 PositionForIndex(MMWrapViewIndex index, Bounds cellBounds, UIWidget.Pivot cellPivot, Bounds scrollBounds);
	}
}
