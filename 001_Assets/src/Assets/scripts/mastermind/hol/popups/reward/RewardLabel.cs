/*
 * Coroutine that counts a label from one number to another over a duration, updating once per
 * frame.
 */
using System.Collections;
using mastermind.core.util;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups.reward
{
	public class RewardLabel : MonoBehaviour
	{
		[SerializeField] public UILabel Label;

		public IEnumerator AnimateReward(long from, long to, float duration)
		{
			float pct = 0f;
			float startTime = Time.time;
			Label.text = from.Format();

			while (pct < 1f)
			{
				// Linear: from 100 to 200 at half the duration shows 150; after the loop the exact
				// target is written.
				pct = (Time.time - startTime) / duration;
				var value = from + (long)((to - from) * pct);
				Label.text = value.Format();
				yield return null;
			}

			Label.text = to.Format();
		}
	}
}
