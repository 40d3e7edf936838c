/*
 * Shows one hero's equipment and affixes in the player info popup. Populate sorts the equipment by
 * slot id and spawns an inventory cell per piece from a Resources prefab. It adds up the pieces'
 * PowerScore and adds one label per grouped affix description. It returns that total so the popup
 * can show the player's overall power. Taps on a cell are forwarded out through
 * EquipmentSelectedSignal, which the popup's mediator listens to.
 */
using mastermind.hol.equipment;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.util;
using strange.extensions.pool.impl;
using strange.extensions.signal.impl;
using Assets.Plugins.mastermind.gamedata.models.guild;
using Assets.scripts.mastermind.hol.profile.inventory;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups.playerinfo
{
    public class PlayerInfoRowBehavior : MonoBehaviour
    {

        [SerializeField]
        public UILabel HeroClassLabel;

        [SerializeField]
        public UILabel PowerLabel;

        [SerializeField]
        public UITable InventoryTable;
        
        [SerializeField]
        public UITable AffixTable;

        [SerializeField]
        public GameObject LoadingSpinner;

        [SerializeField]
        public UILabel AffixPrefab;

        private InventoryCellViewConfig _inventoryCellViewConfig;

        /// <summary>
        /// Subscribed to by the mediator, which opens the equipment popup for the selected piece.
        /// </summary>
        internal Signal<PlayerEquipment> EquipmentSelectedSignal = new Signal<PlayerEquipment>();

        private void Start()
        {
            // One config instance is shared by every cell this row spawns.
            _inventoryCellViewConfig = new InventoryCellViewConfig(false, false, true);
        }

        public int Populate(List<PlayerEquipment> equipments, List<GuildItemRank> guildItemRanks)
        {
            // The list passed in is sorted in place, so cells are added in ascending slot order.
            equipments.Sort(CompareEquipment);
            // The spinner is hidden once data arrives, even when the list is empty.
            LoadingSpinner.gameObject.SetActive(false);
            int totalPower = 0;
            var resource = Resources.Load<GameObject>("scenes/equipment/InventoryCellView");
            foreach (var e in equipments)
            {
                totalPower += e.PowerScore;
                var go = NGUITools.AddChild(InventoryTable.gameObject, resource);
                var cell = go.GetComponent<InventoryCellView>();
                cell.ViewConfig = _inventoryCellViewConfig;
                NGUITools.SetLayer(cell.gameObject, gameObject.layer);
                cell.PopulateEquipment(e, null, null);
                // Each cell's tap is relayed through this row's signal instead of being handled
                // here.
                cell.EquipmentTappedSignal.AddListener(OnEquipmentSelected);
            }
            InventoryTable.Reposition();

            // Affixes from all pieces are grouped into combined descriptions; Item1 holds the
            // display text.
            var displayDescriptions = AffixDescriptionUtil.GroupAffixDescriptions(equipments, null, guildItemRanks);
            foreach (var desc in displayDescriptions)
            {
                GameObject go = NGUITools.AddChild(AffixTable.gameObject, AffixPrefab.gameObject);
                go.SetActive(true);
                UILabel label = go.GetComponent<UILabel>();
                label.text = desc.Item1;
            }
            AffixTable.Reposition();
            // The affix table is hidden when the hero's equipment yields no descriptions.
            AffixTable.gameObject.SetActive(displayDescriptions.Count > 0);

            PowerLabel.text = totalPower.ToString();
            // The caller adds this value into the popup's total power.
            return totalPower;
        }

        private int CompareEquipment(PlayerEquipment x, PlayerEquipment y)
        {
            // Orders by ascending slot id; for example, slot 1 sorts before slot 3.
            return x.StaticEquipment.Slot.Id.CompareTo(y.StaticEquipment.Slot.Id);
        }

        private void OnEquipmentSelected(PlayerEquipment arg1)
        {
            EquipmentSelectedSignal.Dispatch(arg1);
        }

    }

}
