/*
 * Renders one piece of equipment into an NGUI table. It can also compare the item with a base
 * version, so that changes in level, XP, stats, skill and affixes stand out. LoadEquipment drives
 * the work: it settles the config, destroys rows from the last load, fills the fixed labels, then
 * runs the gear, skill and affix steps. Those steps read the shared config and record their
 * instantiated rows in _clearOnLoad. EquipmentViewConfig presets choose which comparisons run, and
 * layout is redone at the end, either at once or after the frame ends.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.upgrade_enhance.util;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.util;
using strange.extensions.mediation.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace mastermind.hol.equipment
{

    /// <summary>
    /// Display switches read by EquipmentView. DiffAsPercents defaults to true, so presets built
    /// with object initializers show stat changes as percentages unless they turn it off.
    /// </summary>
    public class EquipmentViewConfig
    {
		public bool ShowXp;
		public int NewXp;
		/// <summary>
		/// Bonus percent for the XP bonus label, which is hidden when this is zero or less.
		/// </summary>
		public int XpBonus;
		public bool DiffAsPercents = true;
		/// <summary>
		/// When false, gear stat diffs stay zero and skill stats ignore the base skill, so only
		/// current values are shown.
		/// </summary>
		public bool HighlightLevelDifferences;
		/// <summary>
		/// Switches affix rows from numeric diffs to unlocked, new and removed markers.
		/// </summary>
		public bool ShowNewAffixes;
		public bool AbleToSell;

		public EquipmentViewConfig()
		{
		}

		public EquipmentViewConfig(bool showXp, int newXp, int xpBonus, bool diffAsPercents, bool highlightLevelDifferences, bool showNewAffixes, bool ableToSell)
		{
			ShowXp = showXp;
			NewXp = newXp;
			XpBonus = xpBonus;
			DiffAsPercents = diffAsPercents;
			HighlightLevelDifferences = highlightLevelDifferences;
			ShowNewAffixes = showNewAffixes;
			AbleToSell = ableToSell;
		}

		/// <summary>
		/// Shared static instances, so a field changed on one is seen by every later load that uses
		/// it.
		/// </summary>
		public static EquipmentViewConfig DetailsView = new EquipmentViewConfig { AbleToSell = true, HighlightLevelDifferences = true};
		public static EquipmentViewConfig OtherPlayerInfo = new EquipmentViewConfig { HighlightLevelDifferences = true};
		public static EquipmentViewConfig EvolveViewConfig = new EquipmentViewConfig { HighlightLevelDifferences = true, ShowNewAffixes = true };
		/// <summary>
		/// Every switch is off except the default DiffAsPercents. LoadEquipment also falls back to
		/// this config when it is given none.
		/// </summary>
		public static EquipmentViewConfig LootViewConfig = new EquipmentViewConfig();

        /// <summary>
        /// NewXp is the total gain. XpBonus is the bonus as an integer percent of base XP, rounded
        /// down but raised to at least 1 when any bonus exists. Example: BaseXp 200 and BonusXp 50
        /// give 25; BonusXp 1 gives 100*1/200 = 0, which is raised to 1; BaseXp 0 gives 0 without
        /// dividing.
        /// </summary>
        public static EquipmentViewConfig EnhanceViewConfig(EnhancePreviewResult previewResult)
        {
			return new EquipmentViewConfig
			{
				ShowXp = true,
				NewXp = previewResult.BaseXp + previewResult.BonusXp,
				XpBonus = previewResult.BaseXp > 0 ? (previewResult.BonusXp > 0 ? Math.Max(1, 100 * previewResult.BonusXp / previewResult.BaseXp) : 0) : 0,
				HighlightLevelDifferences = true
			};
		}
	}


	public class EquipmentView : View
	{
		/// <summary>
		/// Rows instantiated into UITable during a load; the next LoadEquipment destroys them all
		/// first, so rows never pile up across loads.
		/// </summary>
		private List<GameObject> _clearOnLoad = new List<GameObject>();

		[SerializeField]
		public UIScrollView		UIScrollView;
		[SerializeField]
		public UITable			UITable;
		[SerializeField]
		public GameObject		AffixPrefab;
		[SerializeField]
		public GameObject		LongAffixPrefab;
		[SerializeField]
		public UILabel			NameLabel;
		[SerializeField]
		public UIButton			SellButton;

		//rarity
		[SerializeField]
		public UILabel			DescriptionLabel;
		[SerializeField]
		public UITable			RarityTable;

		//level
		[SerializeField]
		public UILabel			LevelLabel;

		//xp
		[SerializeField]
		public UISprite			XPBar;
		[SerializeField]
		public UILabel			XPLabel;
		[SerializeField]
		public UILabel			XPDiffLabel;
		[SerializeField]
		public UILabel			XPBonusLabel;

		//stats
		[SerializeField]
		public EquipmentStatInfoView		PowerLabel;

		//base stats
		[SerializeField]
		public EquipmentStatInfoView		AttackStatInfo;
		[SerializeField]
		public EquipmentStatInfoView		HealthStatInfo;
		[SerializeField]
		public EquipmentStatInfoView		HealingStatInfo;

		//additional stats
		[SerializeField]
		public UILabel						EvoLevelLabel;
		[SerializeField]
		public UILabel						EvoLevelValueLabel;
		[SerializeField]
		public UILabel						StatBoostLabel;
		[SerializeField]
		public UILabel						StatBoostValueLabel;

		//skills
		[SerializeField]
		public UISprite						SkillIcon;
		[SerializeField]
		public UILabel						SkillLabel;
		[SerializeField]
		public UILabel						SkillDamageLabel;
		[SerializeField]
		public UILabel						SkillDescription;

		//skill stats
		[SerializeField]
		public EquipmentStatInfoView		ManaCostInfo;
		[SerializeField]
		public EquipmentStatInfoView		ChannelingInfo;
		[SerializeField]
		public EquipmentStatInfoView		CastingInfo;
		[SerializeField]
		public EquipmentStatInfoView		CooldownInfo;

		//affixes
		[SerializeField]
		public GameObject					DetailedStatsLabel;
		[SerializeField]
		public GameObject					Spacer;

		/// <summary>
		/// Full bar width, read from XPBar on the first load. Later loads shrink the bar, so this
		/// reference must be captured before any resize.
		/// </summary>
		private int							_xpWidth;

		private EquipmentViewConfig _equipmentViewConfig;

		internal PlayerEquipment PlayerEquipment;

		protected override void Awake()
		{
			base.Awake();
			// The scene's sell button is only a template that AddSellButton clones into the table,
			// so the original stays hidden.
			SellButton.gameObject.SetActive(false);
		}

		/// <summary>
		/// If either equipment is null the other is used for both sides, which makes every diff
		/// zero. At least one must be non-null, since StaticEquipment is read unconditionally.
		/// </summary>
		public void LoadEquipment(
			PlayerEquipment baseEquipment, 
			PlayerEquipment newEquipment = null, 
			EquipmentViewConfig config = null, 
			bool yieldReposition = false)
		{
			if(_xpWidth == 0)
			{
				_xpWidth = XPBar.width;
			}

			if (baseEquipment == null)
			{
				baseEquipment = newEquipment;
			}

			if (newEquipment == null)
			{
				newEquipment = baseEquipment;
			}

			_equipmentViewConfig = config ?? EquipmentViewConfig.LootViewConfig;

			PlayerEquipment = newEquipment;

			//remove previously added rows
			for(int i = 0; i < _clearOnLoad.Count; i++)
			{
				Destroy(_clearOnLoad[i]);
			}
			_clearOnLoad.Clear();

			//reset table
			UITable.Reposition();

			var staticEquipment = newEquipment.StaticEquipment;
			var rarity = newEquipment.StaticEquipment.Rarity.Id;
			var mmStyle = newEquipment.StaticEquipment.Rarity.MMStyle;

			//title
			NameLabel.SetKey(staticEquipment.DisplayName);
			NameLabel.GetComponent<MMStyledComponent>().LabelStyle = mmStyle;

			DescriptionLabel.SetKey("{0} {1}", 
				newEquipment.StaticEquipment.HeroClass != null ? newEquipment.StaticEquipment.HeroClass.DisplayName : string.Empty,
				newEquipment.StaticEquipment.Slot != null ? newEquipment.StaticEquipment.Slot.DisplayName : string.Empty);

			DescriptionLabel.GetComponent<MMStyledComponent>().LabelStyle = mmStyle;

			//rarity
			var count = 0;
			// Shows one rarity child per rarity point, in transform order: rarity Id 3 with five
			// children leaves the first three active.
			foreach (Transform child in RarityTable.transform)
			{
				child.gameObject.SetActive(count < rarity);
				count++;
			}

			RarityTable.Reposition();

			// Level
			var levelIncreased = newEquipment.Level > baseEquipment.Level;
			var maxLevelIncreased = newEquipment.StaticEquipment.MaxLevel > baseEquipment.StaticEquipment.MaxLevel;
			LevelLabel.text = string.Format("{0} {1}{2}{3}/{4}{5}{6}",
				LocalizationModel.Instance.Get("EQUIPMENT_STAT_LEVEL"),
				(levelIncreased ? "[229908]" : string.Empty), newEquipment.Level, "[-]",
				(maxLevelIncreased ? "[229908]" : string.Empty), newEquipment.StaticEquipment.MaxLevel, "[-]");

			// XP
			if (newEquipment.Level < newEquipment.StaticEquipment.MaxLevel)
			{
				var prevLvlXp = StaticEquipmentLevel.GetXpByLevel(newEquipment.StaticEquipment.XpCurve, newEquipment.Level);
				var currXp = newEquipment.Xp - prevLvlXp;
				var nextLvlXp = StaticEquipmentLevel.GetXpByLevel(newEquipment.StaticEquipment.XpCurve, newEquipment.Level + 1) - prevLvlXp;

				var percent = Math.Max(0f, Math.Min(1f, (float)currXp/(float)nextLvlXp));
				XPBar.width = (int)(percent*_xpWidth);
				XPBar.gameObject.SetActive(percent > 0f);
				XPLabel.text = string.Format("{0} / {1}", currXp, nextLvlXp);
			}
			else
			{
				XPBar.width = _xpWidth;
				XPBar.gameObject.SetActive(true);
				XPLabel.text = LocalizationModel.Instance.Get("EQUIPMENT_LEVEL_MAX");
			}

			//xp bias
			XPDiffLabel.gameObject.SetActive(_equipmentViewConfig.ShowXp);
			XPBonusLabel.gameObject.SetActive(_equipmentViewConfig.ShowXp);
			
			// Each XP label shows only for a positive value: the diff when the new item has more
			// XP than the base, and the bonus when XpBonus is above zero.
			if (_equipmentViewConfig.ShowXp)
			{
				XPDiffLabel.SetKey("EQUIPMENT_XP_DIFF", NumberFormatter.Format(newEquipment.Xp - baseEquipment.Xp));
				XPBonusLabel.SetKey("EQUIPMENT_XP_BONUS", NumberFormatter.Format(_equipmentViewConfig.XpBonus));

				XPDiffLabel.gameObject.SetActive((newEquipment.Xp - baseEquipment.Xp) > float.Epsilon);
				XPBonusLabel.gameObject.SetActive(_equipmentViewConfig.XpBonus > 0);
			}

			//stats
			CalculateAndDisplayGearStats(baseEquipment, newEquipment);
			CalculateAndDisplaySkillStats(baseEquipment, newEquipment);
			CalculateAndDisplayAffixStats(baseEquipment, newEquipment);

			//buttons
			if (_equipmentViewConfig.AbleToSell && !newEquipment.IsEquipped())
			{
				AddSellButton();
			}
						
			//reposition
			if (yieldReposition)
			{
				StartCoroutine(RepositionCoroutine());
			}
			else
			{
				Reposition();
			}
		}

		/// <summary>
		/// Adds a spacer, an active clone of the hidden sell button and a second spacer, all
		/// tracked for removal on the next load.
		/// </summary>
		private void AddSellButton()		
		{
			var spacerChild = NGUITools.AddChild(UITable.gameObject, Spacer);
			_clearOnLoad.Add(spacerChild);

			var sellButtonChild = NGUITools.AddChild(UITable.gameObject, SellButton.gameObject);
			sellButtonChild.SetActive(true);
			_clearOnLoad.Add(sellButtonChild);

			spacerChild = NGUITools.AddChild(UITable.gameObject, Spacer);
			_clearOnLoad.Add(spacerChild);
		}

		private void OnEnable()
		{
			Reposition();
		}

		/// <summary>
		/// Repositions the rarity stars, then the main table, then moves the scroll view back to
		/// its start unless told not to.
		/// </summary>
		private void Reposition(bool resetScrollPosition = true)
		{
			RarityTable.Reposition();
			UITable.Reposition();
			if(resetScrollPosition) UIScrollView.ResetPosition();
		}

		private IEnumerator RepositionCoroutine()
		{
			yield return new WaitForEndOfFrame();
			Reposition();
		}

		/// <summary>
		/// Stats are floored before diffing. With DiffAsPercents, the attack, health and healing
		/// diffs become percents of the old value: old 200 and new 250 give 25. An old value of 0
		/// gives 0. Power stays a raw difference.
		/// </summary>
		private void CalculateAndDisplayGearStats(PlayerEquipment baseEquipment, PlayerEquipment newEquipment)
		{
			var newPowerScore = newEquipment.PowerScore;
			var newAttackStat = (float)Math.Floor(newEquipment.AttackStat);
			var newHealthStat = (float)Math.Floor(newEquipment.HealthStat);
			var newHealingStat = (float)Math.Floor(newEquipment.HealingStat);

			float diffPower = 0f, diffAttack = 0f, diffHealth = 0f, diffHealing = 0f;

			var isRaw = true;
			if (_equipmentViewConfig.HighlightLevelDifferences)
			{
				var oldPowerScore = baseEquipment.PowerScore;
				var oldAttackStat = (float)Math.Floor(baseEquipment.AttackStat);
				var oldHealthStat = (float)Math.Floor(baseEquipment.HealthStat);
				var oldHealingStat = (float)Math.Floor(baseEquipment.HealingStat);
	
				diffPower = newPowerScore - oldPowerScore;
				diffAttack = newAttackStat - oldAttackStat;
				diffHealth = newHealthStat - oldHealthStat;
				diffHealing = newHealingStat - oldHealingStat;

				if (_equipmentViewConfig == null || _equipmentViewConfig.DiffAsPercents)
				{
					diffAttack = oldAttackStat != 0f ? (diffAttack / oldAttackStat) * 100f : 0f;
					diffHealth = oldHealthStat != 0f ? (diffHealth / oldHealthStat) * 100f : 0f;
					diffHealing = oldHealingStat != 0f ? (diffHealing / oldHealingStat) * 100f : 0f;
					isRaw = false;
				}
			}

			// Walks the evolve chain until EvolveEquipmentId is 0 or less, so the evo level is
			// shown against the final step. The chain must end for this loop to return.
			var maxEquipment = newEquipment.StaticEquipment;
			while (maxEquipment.EvolveEquipmentId > 0)
			{
				maxEquipment = maxEquipment.EvolveResultEquipment;
			}

			// Core gear stats
			PowerLabel.Populate(
				"EQUIPMENT_STAT_POWER",
				newPowerScore,
				ColorUtil.GetStatColor(diffPower),
				string.Empty,
				(float)Math.Floor(diffPower),
				string.Empty);

			AttackStatInfo.Populate(
				"EQUIPMENT_STAT_ATTACK",
				newAttackStat,
				ColorUtil.GetStatColor(diffAttack),
				string.Empty,
				(float)Math.Floor(diffAttack),
				isRaw ? string.Empty : "%");

			HealthStatInfo.Populate(
				"EQUIPMENT_STAT_HEALTH",
				newHealthStat,
				ColorUtil.GetStatColor(diffHealth),
				string.Empty,
				(float)Math.Floor(diffHealth),
				isRaw ? string.Empty : "%");

			HealingStatInfo.Populate(
				"EQUIPMENT_STAT_HEALING",
				newHealingStat,
				ColorUtil.GetStatColor(diffHealing),
				string.Empty,
				(float)Math.Floor(diffHealing),
				isRaw ? string.Empty : "%");

			EvoLevelLabel.SetKey("EQUIPMENT_STAT_EVOLEVEL");
			var evoIncreased = newEquipment.StaticEquipment.EvoLevel > baseEquipment.StaticEquipment.EvoLevel;
			EvoLevelValueLabel.text = string.Format("{0}{1}[-]/{2}", evoIncreased ? "[229908]" : string.Empty,
				newEquipment.StaticEquipment.EvoLevel, maxEquipment.EvoLevel);
			StatBoostLabel.SetKey("EQUIPMENT_STAT_STATBOOST");
			// Stat boost fractions are shown as floored percents: 0.456 against a max of 0.5 gives
			// "45/50%".
			StatBoostValueLabel.text = string.Format("{0}/{1}%",
				Mathf.FloorToInt(newEquipment.StatBoost * 100), Mathf.FloorToInt(newEquipment.StaticEquipment.MaxStatBoost * 100));
		}

		/// <summary>
		/// Hides every skill widget when there is no activatable skill. Diffs are nonzero only when
		/// HighlightLevelDifferences is on and the base has the same static skill at a lower level.
		/// Otherwise the old values equal the new ones, or levelUp is false.
		/// </summary>
		private void CalculateAndDisplaySkillStats(PlayerEquipment baseEquipment, PlayerEquipment newEquipment)
		{
			var baseSkill = baseEquipment.GetActivatableSkill();
			var newSkill = newEquipment.GetActivatableSkill();
			var skillEnabled = newSkill != null;

			SkillIcon.gameObject.SetActive(skillEnabled);
			SkillLabel.gameObject.SetActive(skillEnabled);
			SkillDescription.gameObject.SetActive(skillEnabled);
			ManaCostInfo.gameObject.SetActive(skillEnabled);
			ChannelingInfo.gameObject.SetActive(skillEnabled);
			CastingInfo.gameObject.SetActive(skillEnabled);
			CooldownInfo.gameObject.SetActive(skillEnabled);

			if (skillEnabled)
			{
				var staticSkill = newSkill.StaticSkill;
				var newManaCost = (float)newSkill.BaseManaCost;
				var newChannelTime = (float)staticSkill.ChannelingTimeSeconds;
				var newCastTime = (float)newSkill.BaseCastTimeSeconds;
				var newCooldown = (float)newSkill.BaseCooldownSeconds;

				var oldManaCost = newManaCost;
				var oldChannelTime = newChannelTime;
				var oldCastTime = newCastTime;
				var oldCooldown = newCooldown;
		
				if (_equipmentViewConfig.HighlightLevelDifferences && baseSkill != null)
				{
					oldManaCost = (float)baseSkill.BaseManaCost;
					oldChannelTime = (float)baseSkill.StaticSkill.ChannelingTimeSeconds;
					oldCooldown = (float)baseSkill.BaseCooldownSeconds;
					oldCastTime = (float)baseSkill.BaseCastTimeSeconds;
				}

				// levelUp also decides whether the base skill or null is passed to
				// GetDisplayDescription.
				var levelUp = baseSkill != null && baseSkill.StaticId == newSkill.StaticId && baseSkill.Level < newSkill.Level;

				// The sprite is assigned in the callback, once the atlas holding the icon has
				// loaded.
				AtlasLoader.Instance.LoadAtlasForSprite(staticSkill.Icon,
					(atlas) => { SkillIcon.atlas = atlas; SkillIcon.spriteName = staticSkill.Icon; });
				
				SkillDamageLabel.SetKey(staticSkill.DamageDescription ?? "Unknown");
				SkillLabel.SetKey(staticSkill.DisplayName);
				SkillDescription.text = newSkill.GetDisplayDescription(levelUp ? baseSkill : null);

				// Mana cost, cast time and cooldown pass the negated diff to GetStatColor, so a
				// reduction gets the color an increase gets elsewhere; channeling passes its diff
				// unchanged. Each row is then hidden when its value is zero or less.
				var diffManaCost = levelUp ? (float)(newManaCost - oldManaCost) : 0;
				ManaCostInfo.Populate(
					"EQUIPMENT_STAT_MANACOST",
					(float)Math.Ceiling(newManaCost),
					ColorUtil.GetStatColor(-diffManaCost),
					string.Empty,
					diffManaCost,
					string.Empty);
				ManaCostInfo.gameObject.SetActive(newManaCost > 0f);

				var diffChanneling = levelUp ? (float)(newChannelTime - oldChannelTime) : 0;
				ChannelingInfo.Populate(
					"EQUIPMENT_STAT_CHANNELINGTIME",
					newChannelTime,
					ColorUtil.GetStatColor(diffChanneling),
					"EQUIPMENT_UNIT_TIME",
					diffChanneling,
					string.Empty);
				ChannelingInfo.gameObject.SetActive(newChannelTime > 0f);

				var diffCasting = levelUp ? (float)(newCastTime - oldCastTime) : 0;
				CastingInfo.Populate(
					"EQUIPMENT_STAT_CASTINGTIME",
					MathUtil.Round(newCastTime, 1),
					ColorUtil.GetStatColor(-diffCasting),
					"EQUIPMENT_UNIT_TIME",
					diffCasting,
					string.Empty);
				CastingInfo.gameObject.SetActive(newCastTime > 0f);

				var diffCooldown = levelUp ? (float)(newCooldown - oldCooldown) : 0f;	
				CooldownInfo.Populate(
					"EQUIPMENT_STAT_COOLDOWN",
					MathUtil.Round(newCooldown, 1),
					ColorUtil.GetStatColor(-diffCooldown),
					"EQUIPMENT_UNIT_TIME",
					diffCooldown,
					string.Empty);
				CooldownInfo.gameObject.SetActive(newCooldown > 0f);
			}
		}

		/// <summary>
		/// Adds rows for unlocked affixes with a status or a diff, then a grey header with the
		/// locked affixes. With ShowNewAffixes it also adds rows for base affixes the new item
		/// lacks. Affixes are matched across the two items by StaticAffix.Id, and nothing is added
		/// when AffixesAll is null.
		/// </summary>
		private void CalculateAndDisplayAffixStats(PlayerEquipment baseEquipment, PlayerEquipment newEquipment)
		{
			if (newEquipment.AffixesAll != null)
			{
				DetailedStatsLabel.SetActive(newEquipment.AffixesUnlocked.Any());
				foreach (var leveledAffix in newEquipment.AffixesUnlocked)
				{
					var previousAffix = baseEquipment.AffixesAll.FirstOrDefault(oldAffix => oldAffix.StaticAffix.Id == leveledAffix.StaticAffix.Id);

					var affixClone = NGUITools.AddChild(UITable.gameObject, LongAffixPrefab);
					var statInfoView = affixClone.GetComponent<EquipmentStatInfoView>();

					// Priority of statuses: an affix whose unlock requirement equals the current
					// unlocked count is marked unlocked. Otherwise an affix absent from the base
					// is marked new. Otherwise a numeric diff is shown.
					var numAffixesReqMet = leveledAffix.NumAffixesUnlockedReq == newEquipment.NumAffixesUnlocked;
					var isNewAffix = baseEquipment.AffixesAll.All(oldAffix => oldAffix.StaticAffix.Id != leveledAffix.StaticAffix.Id);
					if (_equipmentViewConfig.ShowNewAffixes && numAffixesReqMet)
					{
						statInfoView.PopulateAffixStatus(leveledAffix.GetDisplayDescription(null), 0f,
							"EQUIPMENT_AFFIX_UNLOCKED", "[229908]");
					}
					else if (_equipmentViewConfig.ShowNewAffixes && isNewAffix)
					{
						statInfoView.PopulateAffixStatus(leveledAffix.GetDisplayDescription(null), 0f,
							"EQUIPMENT_AFFIX_NEW", "[229908]");
					}
					else
					{
						// calculate diff
						var formattedValue = string.Empty;
						// The value is the first description formula evaluated with the affix's
						// tokens. With no matching base affix the old value equals the new one,
						// which gives a zero diff.
						var newValue = (float)ExpressionUtil.Parse(leveledAffix.StaticAffix.DescriptionFormulae[0], leveledAffix.DescriptionTokenMap);

						var oldValue = newValue; // initialize to the same in case of new affix
						if (previousAffix != null)
						{
							oldValue = (float)ExpressionUtil.Parse(previousAffix.StaticAffix.DescriptionFormulae[0], previousAffix.DescriptionTokenMap);
						}

						// The diff is rounded to one decimal and left blank when zero. Example:
						// old 10 and new 12 give "+2", or "+20%" with DiffAsPercents (2/10*100).
						var diff = MathUtil.Round(newValue - oldValue, 1);
						if (Math.Abs(diff) > float.Epsilon)
						{
							if (_equipmentViewConfig.DiffAsPercents)
							{
								diff = (diff/oldValue)*100f;
								formattedValue = string.Format("{0}{1}%", diff > 0 ? "+" : string.Empty, (float) Math.Floor(diff));
							}
							else
							{
								formattedValue = string.Format("{0}{1}", diff > 0 ? "+" : string.Empty, diff);
							}
						}

						// calculate new color
						statInfoView.PopulateAffixStatus(leveledAffix.GetDisplayDescription(null), newValue,
							formattedValue, diff > 0f ? "[229908]" : "[FF0000]");
					}

					_clearOnLoad.Add(affixClone);
				}

				// Locked stats
				var spacerChild = NGUITools.AddChild(UITable.gameObject, Spacer);
				_clearOnLoad.Add(spacerChild);
		
				var lockedClone = NGUITools.AddChild(UITable.gameObject, DetailedStatsLabel);
				_clearOnLoad.Add(lockedClone);

				var locked = lockedClone.GetComponent<UILabel>();
				locked.SetKey("EQUIPMENT_LOCKED_STATS");
				locked.color = Color.grey;

				lockedClone.SetActive(newEquipment.AffixesLocked.Any());
				foreach (var leveledAffix in newEquipment.AffixesLocked)
				{
					var affixClone2 = NGUITools.AddChild(UITable.gameObject, LongAffixPrefab);
					var statInfoView = affixClone2.GetComponent<EquipmentStatInfoView>();

					var isNewAffix = baseEquipment.AffixesAll.All(oldAffix => oldAffix.StaticAffix.Id != leveledAffix.StaticAffix.Id);
					// Locked affixes carry no value. They are marked new only with ShowNewAffixes
					// and no base match, and each gets the locked label style.
					statInfoView.PopulateAffixStatus(leveledAffix.GetDisplayDescription(null), 0f, _equipmentViewConfig.ShowNewAffixes && isNewAffix ? "EQUIPMENT_AFFIX_NEW" : string.Empty, "[229908]");
					statInfoView.StatLabel.GetComponent<MMStyledComponent>().LabelStyle = "affix_locked_label";

					_clearOnLoad.Add(affixClone2);
				}

				// Removed Affixes
				if (_equipmentViewConfig.ShowNewAffixes)
				{
					foreach (var leveledAffix in baseEquipment.AffixesAll)
					{
						var isRemovedAffix = newEquipment.AffixesAll.All(newAffix => newAffix.StaticAffix.Id != leveledAffix.StaticAffix.Id);
						if (isRemovedAffix)
						{
							var affixClone = NGUITools.AddChild(UITable.gameObject, LongAffixPrefab);
							_clearOnLoad.Add(affixClone);

							var statInfoView = affixClone.GetComponent<EquipmentStatInfoView>();
							statInfoView.PopulateAffixStatus(leveledAffix.GetDisplayDescription(null), 0f, "EQUIPMENT_AFFIX_REMOVED", "[FF0000]");
						}
					}
				}
			}
		}
	}
}
