/*
 * Builds one localized description per distinct visible affix across a set of providers. Affixes
 * with HideInUi are skipped. The rest are grouped by static affix id into stacks. A single affix
 * is described as it is. Several affixes with the same id are merged into one synthetic affix,
 * whose level is read back from the stack's combined stat value. Each description is paired with a
 * provider that supplied that id. A null provider list gives an empty result.
 */
using System.Collections.Generic;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.util;
using System.Linq;
using mastermind.hol.gamedata.models.localization;
using mastermind.core.util;
using Assets.Plugins.mastermind.gamedata.models.guild;

namespace mastermind.hol.util
{
	public class AffixDescriptionUtil
	{
		public static List<Tuple<string, TModel>> GroupAffixDescriptions<TModel>(IEnumerable<TModel> affixProviders, IBattleCharacter battleCharacter, List<GuildItemRank> itemRanks) where TModel : IAffixProvider
		{
			List<Tuple<string, TModel>> affixDescriptions = new List<Tuple<string, TModel>>();

			if (affixProviders != null)
			{
				DefaultDictionary<int, BattleAffixStack> staticAffixToAffixStackDict = new DefaultDictionary<int, BattleAffixStack>();
				Dictionary<int, TModel> staticAffixToProvider = new Dictionary<int, TModel>();

				// group equal affixes by static id
				foreach (TModel affixProvider in affixProviders)
				{
					foreach (LeveledAffix leveledAffix in affixProvider.GetAffixes(itemRanks))
					{
						if (!leveledAffix.StaticAffix.HideInUi)
						{
							BattleAffix battleAffix = new BattleAffix(leveledAffix, battleCharacter);
							staticAffixToAffixStackDict[leveledAffix.StaticAffix.Id].Add(battleAffix);
							// When several providers give the same id, the last one iterated is
							// the one paired with the description.
							staticAffixToProvider[leveledAffix.StaticAffix.Id] = affixProvider;
						}
					}
				}

				// generate descriptions
				if (staticAffixToAffixStackDict.Count > 0)
				{
					foreach (BattleAffixStack affixStack in staticAffixToAffixStackDict.Values)
					{
						// All entries in a stack share the static id, so the first entry's static
						// data describes the whole group.
						IStaticAffix staticAffix = affixStack.BattleAffixes.First().Affix.StaticAffix;
						LeveledAffix affix = null;
						if (affixStack.Count > 1) // create a dummy affix
						{
							float statValue = affixStack.StatValue;
							// The Max(1, ...) on the next line guards only the level span. Equal
							// min and max stat values fall back to the min level.
							float statRange = staticAffix.MaxLevelStatValue - staticAffix.MinLevelStatValue;
							float affixLevelPercentage = statRange != 0 ? (statValue - staticAffix.MinLevelStatValue) / statRange : 0f;
							// For example, with levels 1 to 10, stats 5 to 50 and a combined stat
							// of 27.5, the percentage is 0.5. Then 0.5 × 9 = 4.5, which Math.Round
							// rounds to even as 4, giving level 5.
							int level = staticAffix.MinLevel + (int)System.Math.Round(affixLevelPercentage * System.Math.Max(1, staticAffix.MaxLevel - (staticAffix.MinLevel))); // prevent (max - min) = 0 below

							affix = new LeveledAffix(staticAffix.Id, level);;
						}
						else
						{
							// A lone affix keeps its real level, so its description matches the
							// item exactly.
							affix = affixStack.BattleAffixes.First().Affix;
						}
						
						string description = ExpressionUtil.EvaluateDescription(LocalizationModel.Instance.Get(staticAffix.Description), 
						                                                        staticAffix.DescriptionFormulae, 
						                                                        affix.DescriptionTokenMap);

						affixDescriptions.Add(new Tuple<string, TModel>(description, staticAffixToProvider[staticAffix.Id]));
					}
				}
			}

			return affixDescriptions;
		}
	}
}
