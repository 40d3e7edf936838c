/*
 * Shows one required evolve material: its icon, an optional skill icon, and an owned/required
 * count. The count is red when short. The "how to get" button appears only when the item lists
 * sources. PopulateMaterial also stores Item and MaterialsNeeded, which the cell's mediator and
 * the evolve screen's mediator read later.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.item;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.upgrade_evolve
{
	public class UpgradeEvolveMaterialCellView : View
	{
		// serialized fields
		[SerializeField]
		public UILabel MaterialCountLabel;

		[SerializeField]
		public UISprite MaterialSprite;

		[SerializeField]
		public UILabel MaterialNameLabel;
		
		[SerializeField]
		public UIButton HowToGetBtn;

		[SerializeField]
		public GameObject HowToGetPlus;

		[SerializeField]
		public UISprite MaterialSkillSprite;

		// public methods

		public void PopulateMaterial(IStaticItem item, int quantityOwned, int quantityRequired)
		{
			Item = item;

			// For example, owning 3 of 5 required sets this to true, and owning 5 of 5 sets it to
			// false.
			MaterialsNeeded = quantityOwned < quantityRequired;

			//name
			MaterialNameLabel.gameObject.SetActive(BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowItemNames));
			// The key is set even when the label is hidden, so switching the debug flag later
			// shows a filled name.
			MaterialNameLabel.SetKey(item.DisplayName);

			AtlasLoader.Instance.LoadAtlasForSprite(item.DisplayIcon, (atlas) => {
				MaterialSprite.atlas = atlas;
				MaterialSprite.spriteName = item.DisplayIcon;
			});

			if (Item.StaticSkill != null)
			{
				MaterialSkillSprite.gameObject.SetActive(true);

				AtlasLoader.Instance.LoadAtlasForSprite(item.StaticSkill.Icon, (atlas) => {
					MaterialSkillSprite.atlas = atlas;
					MaterialSkillSprite.spriteName = item.StaticSkill.Icon;
				});
			}
			else 
			{
				MaterialSkillSprite.gameObject.SetActive(false);
			}

			// "how to get" button if the item has known sources
			bool showHowToGetBtn = item.HowToGet != null && item.HowToGet.Count > 0;
			HowToGetBtn.gameObject.SetActive(showHowToGetBtn);
			// The plus marker needs both a shortage and at least one known source.
			HowToGetPlus.SetActive(MaterialsNeeded && showHowToGetBtn);
			
			string colorTag = !MaterialsNeeded ? "[FFFFFF]" : "[FF0000]";

			// The colour tag goes first and "[-]" closes it, so only the owned number is coloured.
			// For example, 3 of 5 gives "[FF0000]3[-]/5".
			MaterialCountLabel.text = string.Format("{2}{0}[-]/{1}", global::mastermind.core.util.NumberFormatter.Format(quantityOwned),
			                                        global::mastermind.core.util.NumberFormatter.Format(quantityRequired),
			                                        colorTag);
		}

		// non-serialized fields

		internal bool MaterialsNeeded;

		internal IStaticItem Item;
	}
}
