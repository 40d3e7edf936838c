/*
 * Widens an enchant detail row to a requested width by giving the extra pixels to the name label
 * and shifting the time-left label right by the same amount, so a narrower request changes
 * nothing.
 */
using UnityEngine;

using Assets.scripts.mastermind.hol.util;

namespace Assets.scripts.mastermind.hol.profile.heroprofile
{
	public class HeroProfleEnchantDetailsView : MonoBehaviour
	{
		[SerializeField]
		public UILabel	NameLabel = null;
		[SerializeField]
		public UILabel	TImeLeftLabel = null;

		public void SetWidth(int w)
		{
			UIWidget uiWidget = gameObject.GetComponent<UIWidget>();
			if(w > uiWidget.width)
			{
				int diff = w - uiWidget.width;
				NameLabel.width += diff;
				WidgetUtil.SetXPos(TImeLeftLabel.gameObject, TImeLeftLabel.gameObject.transform.localPosition.x + diff);
			}
		}
	}
}
