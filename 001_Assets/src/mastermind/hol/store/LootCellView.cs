/*
 * Fills one loot cell from a static loot entry. It looks up the rewarded equipment or item by the
 * loot's reward id, then sets the name label and its rarity style, the rarity pips, the icon and
 * an optional skill badge. Icons load asynchronously through AtlasLoader, so sprites are assigned
 * in callbacks that may run after ShowLoot returns. The loot is kept in StaticLoot so
 * LootCellMediator can open its details on click. Other loot types are only logged.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.util;
using strange.extensions.mediation.impl;
using UnityEngine;
using Logger = mastermind.core.util.Logger;

namespace mastermind.hol.store
{
    public class LootCellView : View
    {
        [SerializeField]
        public UILabel LootNameLabel;

        [SerializeField]
        public UITable RarityTable;

        [SerializeField]
        public UISprite LootIcon;

        [SerializeField]
        public UISprite SkillIcon;

        [SerializeField]
        public GameObject Skill;

        /// <summary>
        /// Set by ShowLoot. It stays null until then, and LootCellMediator treats null as nothing
        /// to show.
        /// </summary>
        internal IStaticLoot StaticLoot;

        public void ShowLoot(IStaticLoot staticLoot)
        {
            StaticLoot = staticLoot;

            var skill = (IStaticSkill) null;

            switch(staticLoot.Type)
            {
                case LootType.Equipment:
                    var equipment = StaticDataModel.Instance.Get<IStaticEquipment>(staticLoot.RewardId);
                    int rarity = equipment.Rarity.Id;
                    string mmStyle = equipment.Rarity.MMStyle;

                    LootNameLabel.SetKey(equipment.DisplayName);
                    LootNameLabel.GetComponent<MMStyledComponent>().LabelStyle = mmStyle;

                    int i = 0;
                    // Shows the first rarity-id children and hides the rest. With a rarity id of 3
                    // and five children, indices 0 to 2 stay active and 3 and 4 are hidden.
                    foreach(Transform child in RarityTable.transform)
                    {
                        child.gameObject.SetActive(i < rarity);

                        i++;
                    }

                    // Lays the table out again after the pip visibility has changed.
                    RarityTable.Reposition();

                    // Load the icon
                    AtlasLoader.Instance.LoadAtlasForSprite(equipment.Icon, delegate(UIAtlas atlas)
                    {
                        LootIcon.atlas = atlas;
                        LootIcon.spriteName = equipment.Icon;
                    });

                    // Fetch the skill from the equipment
                    if(equipment.Skills != null)
                    {
                        // Takes the first activatable skill and stops, skipping skills that are
                        // not activatable. If none is found, the badge is hidden below.
                        for(int j = 0; j < equipment.Skills.Count; j++)
                        {
                            if(equipment.Skills[j].StaticSkill.IsActivatable)
                            {
                                skill = equipment.Skills[j].StaticSkill;
                                break;
                            }
                        }
                    }

                    // Load Skill icon
                    if(skill != null)
                    {
                        AtlasLoader.Instance.LoadAtlasForSprite(skill.Icon, delegate(UIAtlas atlas)
                        {
                            SkillIcon.atlas = atlas;
                            SkillIcon.spriteName = skill.Icon;
                        });
                    }

                    Skill.SetActive(skill != null);

                    break;
                case LootType.Item:
                    var item = StaticDataModel.Instance.Get<IStaticItem>(staticLoot.RewardId);
                    rarity = item.Rarity.Id;
                    mmStyle = item.Rarity.MMStyle;

                    i = 0;
                    foreach(Transform child in RarityTable.transform)
                    {
                        child.gameObject.SetActive(i < rarity);

                        i++;
                    }

                    RarityTable.Reposition();

                    LootNameLabel.SetKey(item.DisplayName);
                    LootNameLabel.GetComponent<MMStyledComponent>().LabelStyle = mmStyle;
                    
                    AtlasLoader.Instance.LoadAtlasForSprite(item.DisplayIcon, delegate(UIAtlas atlas)
                    {
                        LootIcon.atlas = atlas;
                        LootIcon.spriteName = item.DisplayIcon;
                    });

                    skill = item.StaticSkill;
                    // The badge is shown as soon as the item has a skill, then hidden again in the
                    // callback if no atlas comes back for the skill icon.
                    Skill.gameObject.SetActive(skill != null);

                    if(skill != null)
                    {
                        AtlasLoader.Instance.LoadAtlasForSprite(skill.Icon, delegate(UIAtlas atlas)
                        {
                            Skill.gameObject.SetActive(atlas != null);
                            if(atlas != null)
                            {
                                SkillIcon.atlas = atlas;
                                SkillIcon.spriteName = skill.Icon;
                            }
                        });
                    }
                    break;
                default:
                    // For any other loot type, StaticLoot is already set but the rest of the cell
                    // is left as it was.
                    Logger.Log("Todo: {0} loot display", staticLoot.Type);
                    break;
            }
        }
    }
}
