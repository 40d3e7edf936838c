/*
 * Fills a material's detail panel with its localized name styled by rarity, its description, and a
 * row of rarity stars whose count equals the rarity id, then lays the tables out again.
 */
using UnityEngine;
using mastermind.hol.gamedata.models.item;
using Assets.scripts.mastermind.UI;

namespace mastermind.hol.equipment
{
    public class MaterialView : strange.extensions.mediation.impl.View
    {
        [SerializeField]
        public UILabel NameLabel;

        [SerializeField]
        public UILabel DescriptionLabel;

        [SerializeField]
        public UITable RarityTable;

        [SerializeField]
        public UIButton SellButton;

        [SerializeField]
        public UITable MainTable;

        public void ShowMaterialDetails(PlayerItem material)
        {
            int rarity = material.StaticItem.Rarity.Id;
            string mmStyle = material.StaticItem.Rarity.MMStyle;
            this.NameLabel.SetKey(material.StaticItem.DisplayName);
            // Requires an MMStyledComponent on the name label; the rarity's style name is applied
            // to it.
            this.NameLabel.GetComponent<MMStyledComponent>().LabelStyle = mmStyle;

            this.DescriptionLabel.SetKey(material.StaticItem.Description);
            this.DescriptionLabel.gameObject.SetActive(true);


            // Show Rarity star under title text
            int i = 0;
            foreach (Transform child in RarityTable.transform)
            {
                // Children are taken in order and the first rarity-many stay visible; for example,
                // rarity 3 with five star children shows the first three.
                child.gameObject.SetActive(i < rarity);
                i++;
            }
            this.RarityTable.Reposition();

            // MainTable is optional and is only laid out again when it is assigned.
            if (MainTable != null)
            {
                MainTable.Reposition();
            }
        }

        void OnEnable()
        {
            RarityTable.Reposition();

            if (MainTable != null)
            {
                MainTable.Reposition();
            }
        }
    }
}
