/*
 * Fills the battle reward popup's damage breakdown: one label per player character, laid out by
 * DamageTable, then a total with the damage as a percentage of tracked enemy health. A null battle
 * model hides the whole view.
 */
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.localization;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups.reward
{
	public class RewardPopupDamageView : MonoBehaviour
	{
		[SerializeField] public GameObject DamageLabelPrefab;
		[SerializeField] public UITable DamageTable;
		[SerializeField] public UILabel TotalDamageLabel;

		public void Populate(IBattleModel battleModel)
		{
			if (battleModel == null)
			{
				gameObject.SetActive(false);
				return;
			}
			
			long monsterDamage = battleModel.MonsterDamage;
			long totalDamageGiven = 0;
			for (int i = 0; i < battleModel.PlayerCharacters.Count; i++)
			{
				IBattleCharacter character = battleModel.PlayerCharacters[i];
				// The last character shows whatever remains of MonsterDamage, so the listed
				// figures add up to the total: with 1000 total and earlier entries of 300 and 400,
				// the last shows 300 whatever its own DamageGiven.
				long damageToDisplay = (i == battleModel.PlayerCharacters.Count - 1) 
					? monsterDamage - totalDamageGiven
					: character.DamageGiven;

				//instantiate name and damage done
				UILabel damageLabel = NGUITools.AddChild(DamageTable.gameObject, DamageLabelPrefab).GetComponent<UILabel>();
				damageLabel.text = string.Format(LocalizationModel.Instance.Get("REWARD_DAMAGE_LABEL"),
					character.DisplayName, damageToDisplay.Format());
				
				damageLabel.gameObject.SetActive(true);
				totalDamageGiven += damageToDisplay;
			}
	
			DamageTable.Reposition();

			// Only non-player characters flagged TrackHealth count toward the health pool.
			long maxHealth = 0;
			foreach (IBattleCharacter npc in battleModel.NonPlayerCharacters)
			{
				if (npc.BattleHeroConfig.TrackHealth)
					maxHealth += (long)npc.HealthStat();
			}
			
			//display total damage + damage percent
			int damagePercent = (int)((float)(100 * battleModel.MonsterDamage) / maxHealth);
			// The percentage is truncated: 250 damage against 1000 health gives 25.
			TotalDamageLabel.text = string.Format(LocalizationModel.Instance.Get("REWARD_TOTAL_DAMAGE_LABEL"),
				monsterDamage.Format(), ((long)damagePercent).Format());
		}
	}
}
