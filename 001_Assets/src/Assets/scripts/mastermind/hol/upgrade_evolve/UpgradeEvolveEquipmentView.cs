/*
 * Fills the before-and-after comparison panel for an evolve and animates it. PopulateEquipment
 * shows the current values in the main labels and the evolved values in the diff labels. Each diff
 * label is shown only when the evolved value is strictly higher. It also shows the affix that the
 * evolve would unlock. AnimateEvolution is run after a successful evolve: it hides the diff labels
 * and counts each main label up from the old value to the new one.
 */
using System.Collections;
using UnityEngine;
using mastermind.hol.gamedata.models.equipment;
using Assets.scripts.mastermind.hol.popups.reward;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.property;
using mastermind.core.util;
using System.Linq;
using System.Collections.Generic;
using mastermind.hol.common;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.upgrade_evolve
{
	public class UpgradeEvolveEquipmentView : MonoBehaviour
	{
		// serialized

		[SerializeField]
		public UISprite EquipmentSprite;

		[SerializeField]
		public UISprite SkillSprite;

		[SerializeField]
		public UILabel EquipmentLabel;

		[SerializeField]
		public UIButton InfoButton;

		[SerializeField]
		public RewardLabel PowerLabel;

		[SerializeField]
		public UILabel PowerDiffLabel;

		[SerializeField]
		public RewardLabel MaxLevelLabel;

		[SerializeField]
		public UILabel MaxLevelDiffLabel;

		[SerializeField]
		public UILabel SkillLabel;

		[SerializeField]
		public RewardLabel SkillPowerLabel;

		[SerializeField]
		public UILabel SkillPowerDiffLabel;

		[SerializeField]
		public UILabel UnlockedAffixLabel;

		// public methods

		public void PopulateEquipment(PlayerEquipment playerEquipment, PlayerEquipment evolvedEquipment)
		{
			// Sprite assignment waits for the atlas load callback, so the icon may appear after
			// the labels are filled.
			AtlasLoader.Instance.LoadAtlasForSprite(evolvedEquipment.StaticEquipment.Icon, (atlas) => {
				EquipmentSprite.atlas = atlas;
				EquipmentSprite.spriteName = evolvedEquipment.StaticEquipment.Icon;
			});

			string skillIcon = playerEquipment.GetActivatableSkill().StaticSkill.Icon;
			AtlasLoader.Instance.LoadAtlasForSprite(skillIcon, (atlas) => {
				SkillSprite.atlas = atlas;
				SkillSprite.spriteName = skillIcon;
			});

			EquipmentLabel.SetKey(evolvedEquipment.StaticEquipment.DisplayName);

			PowerLabel.Label.text = NumberFormatter.Format(playerEquipment.PowerScore);
			PowerDiffLabel.text = NumberFormatter.Format(evolvedEquipment.PowerScore);
			// The diff is shown only on a strict increase. For example, power 1200 going to 1500
			// shows "1500", and equal values hide the label.
			PowerDiffLabel.gameObject.SetActive(evolvedEquipment.PowerScore > playerEquipment.PowerScore);

			MaxLevelLabel.Label.text = NumberFormatter.Format(playerEquipment.StaticEquipment.MaxLevel);
			MaxLevelDiffLabel.text = NumberFormatter.Format(evolvedEquipment.StaticEquipment.MaxLevel);
			MaxLevelDiffLabel.gameObject.SetActive(evolvedEquipment.StaticEquipment.MaxLevel > playerEquipment.StaticEquipment.MaxLevel);

			SkillLabel.SetKey("{0}:", playerEquipment.GetActivatableSkill().StaticSkill.DisplayName);

			SkillPowerLabel.Label.text = NumberFormatter.Format(playerEquipment.StaticEquipment.SkillPower);
			SkillPowerDiffLabel.text = NumberFormatter.Format(evolvedEquipment.StaticEquipment.SkillPower);
			SkillPowerDiffLabel.gameObject.SetActive(evolvedEquipment.StaticEquipment.SkillPower > playerEquipment.StaticEquipment.SkillPower);

			// When the unlocked-affix counts match, nothing new is shown. Otherwise the evolved
			// equipment must contain an affix whose NumAffixesUnlockedReq equals its own unlock
			// count, because First throws if none matches.
			LeveledAffix affix = playerEquipment.NumAffixesUnlocked == evolvedEquipment.NumAffixesUnlocked ? null : evolvedEquipment.AffixesUnlocked.First(_ => _.NumAffixesUnlockedReq == evolvedEquipment.NumAffixesUnlocked);
			UnlockedAffixLabel.gameObject.SetActive(affix != null);
			if (affix != null)
			{
				UnlockedAffixLabel.text = affix.GetDisplayDescription();
			}
		}

		public IEnumerator AnimateEvolution(PlayerEquipment playerEquipment, PlayerEquipment evolvedEquipment)
		{
			// The diff labels are hidden first, so the counting main labels become the only
			// display of the new values.
			PowerDiffLabel.gameObject.SetActive(false);
			MaxLevelDiffLabel.gameObject.SetActive(false);
			SkillPowerDiffLabel.gameObject.SetActive(false);

			float currencyTickDuration = StaticGameProp.RewardCurrencyTickDurationSeconds;
			// Each yield waits for the previous animation, so power, max level and skill power
			// count up one after another, each over the same tick duration.
			yield return StartCoroutine(PowerLabel.AnimateReward(playerEquipment.PowerScore, evolvedEquipment.PowerScore, currencyTickDuration));
			yield return StartCoroutine(MaxLevelLabel.AnimateReward(playerEquipment.StaticEquipment.MaxLevel, evolvedEquipment.StaticEquipment.MaxLevel, currencyTickDuration));
			yield return StartCoroutine(SkillPowerLabel.AnimateReward(playerEquipment.StaticEquipment.SkillPower, evolvedEquipment.StaticEquipment.SkillPower, currencyTickDuration));
		}
	}
}
