/*
 * Declares a callback type that receives the cell game object snapped to.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.UI.wraptest
{
	public delegate void OnSnapToItem(GameObject cell);
}
