/*
 * Callback type that IPopupManager's loaded events raise with the popup object.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.hol.common
{
	public delegate void PopupEventHandler(GameObject popup);
}
