/*
 * Shows one randomly picked dungeon tip on the loading label, or an empty key when the list is
 * null or empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using mastermind.hol.gamedata.models.dungeon_tips;

using Assets.scripts.mastermind.hol.util;

namespace Assets.scripts.mastermind.hol.battle.view
{
	public class BattleLoadingView : MonoBehaviour 
	{
		[SerializeField]
		public UILabel DungeonTipLabel;
		
		public void ShowDungeonTip(List<IStaticDungeonTip> dungeonTipList)
		{
			string dungeonTip = "";
			
            if (dungeonTipList != null && dungeonTipList.Any())
			{
				// With integer arguments Random.Range never returns the upper bound, so for 5 tips
				// the index is 0 to 4.
				var randomIndex = Random.Range(0, dungeonTipList.Count);
				dungeonTip = dungeonTipList[randomIndex].Description;
			}
			
			DungeonTipLabel.SetKey(dungeonTip);			
		}
	}
}
