/*
 * Declares a callback type that receives the cell game object scrolled to.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.UI.wraptest
{
	public delegate void OnScrollToItem(GameObject cell);
}
