/*
 * Opens a detail popup when a loot cell is tapped, using the loot that LootCellView.ShowLoot
 * stored. Equipment loot is turned into a PlayerEquipment and shown with the loot view
 * configuration. Item loot becomes a new PlayerItem whose only set value is the reward id as its
 * static id, and it opens the material popup. A cell with no loot yet, or with another loot type,
 * ignores the tap.
 */
using System;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.common;
using mastermind.hol.equipment;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.util;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.store
{
    public class LootCellMediator : Mediator
    {
        [Inject]
        public LootCellView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            // The click handler is added here and removed in OnRemove, so each registered cell
            // keeps a single handler.
            UIEventListener.Get(View.gameObject).onClick += ShowLootDetails;
        }

        public override void OnRemove()
        {
            UIEventListener.Get(View.gameObject).onClick -= ShowLootDetails;
        }

        private void ShowLootDetails(GameObject go)
        {
            if(View.StaticLoot != null)
            {
                if(View.StaticLoot.Type == LootType.Equipment)
                {
                    var equipment = PlayerEquipment.CreateFromStaticLoot(View.StaticLoot);
                    PopupManager.LoadEquipmentPopup(equipment, null, EquipmentViewConfig.LootViewConfig);
                }
                else if(View.StaticLoot.Type == LootType.Item)
                {
                    var item = new PlayerItem();
                    item.StaticId = View.StaticLoot.RewardId;
                    
                    PopupManager.LoadMaterialPopup(item);
                }
            }
        }
    }
}
