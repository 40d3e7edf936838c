/*
 * Runs the enhance screen for one piece of equipment. When the view reports loaded equipment, it
 * clears the picks, then filters and sorts the player's items into enhance materials for that
 * equipment's hero class. Each material tap or removal changes _sacrificeMaterials.
 * UpdateEnhancePreview then runs EnhanceServerMock.PreviewEnhance on the selected equipment and
 * those picks to show the previewed xp, power and cost, and keeps that preview to limit later
 * taps. Tapping enhance sends an EnhanceServerCommand; on success the equipment is read back from
 * RemoteDataModel, the inventory is rebuilt and the completion signal is dispatched. OnRegister
 * adds the view listeners and OnRemove takes the same set off again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.common;
using mastermind.hol.equipment;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using mastermind.hol.profile;
using mastermind.hol.profile.inventory;
using mastermind.hol.upgrade_enhance;

using UnityEngine;

using strange.extensions.mediation.impl;

using Assets.scripts.mastermind.hol.upgrade_enhance.util;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind;
using Assets.scripts.mastermind.hol;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.profile.inventory;

namespace Assets.scripts.mastermind.hol.upgrade_enhance
{
    internal class UpgradeEnhanceMediator : Mediator
    {
        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }
        
        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public UpgradeEnhanceEquipmentCompleteSignal UpgradeEnhanceEquipmentCompleteSignal { get; set; }

        [Inject]
        public UpgradeEnhanceView View{ get; set; }

        /// <summary>
        /// Rebuilt for each selected equipment in InitInventory; ReloadInventory reads it, so it
        /// must be set before any reload.
        /// </summary>
        private InventorySortConfig _inventorySortConfig;

        private PlayerEquipment _selectedEquipment;
        private PlayerEquipment SelectedEquipment 
        { 
            get { return _selectedEquipment; }
            set { _selectedEquipment = value; }
        }
        /// <summary>
        /// Holds the result of the latest UpdateEnhancePreview, or the loaded equipment itself
        /// before anything is picked; EnhanceEquipmentItemHandler checks its Level and Xp so picks
        /// stop once the preview reaches max level.
        /// </summary>
        private PlayerEquipment _currentEnhancePreviewEquipment;

        /// <summary>
        /// Sum of xp from taps since the last release; OnInventoryMaterialReleased shows it as
        /// floaty text and sets it back to zero.
        /// </summary>
        private int _enhanceFloatyTextXpAmount;

        /// <summary>
        /// The filtered and sorted inventory, replaced on each ReloadInventory.
        /// </summary>
        private List<PlayerItem> _inventoryMaterials = new List<PlayerItem>();
        /// <summary>
        /// Holds new PlayerItem entries, one per StaticId, whose Quantity counts how many of that
        /// stack are picked, so changing them leaves the inventory items alone.
        /// </summary>
        private List<PlayerItem> _sacrificeMaterials = new List<PlayerItem>();

        /// <summary>
        /// Builds a fresh list of StaticId and Quantity pairs on each read, the form that
        /// PreviewEnhance and EnhanceServerCommand take.
        /// </summary>
        private List<EnhanceMaterial> SacrificeItemsInfo
        {
            get
            {
                var counts = new Dictionary<int, int>();
                foreach (var m in _sacrificeMaterials)
                {
                    if (!counts.ContainsKey(m.StaticId))
                        counts[m.StaticId] = 0;
                    counts[m.StaticId] += 1;
                }

                var infos = new List<EnhanceMaterial>();
                foreach (var m in _sacrificeMaterials)
                {
                    infos.Add(new EnhanceMaterial { StaticId = m.StaticId, Quantity = m.Quantity });
                }
                return infos;
            }
        }

        public override void OnRegister()
        {
            View.Inventory.RemoveEnhanceMaterialSignal.AddListener(RemoveMaterial);
            View.EnhanceTappedSignal.AddListener(EnhanceTappedHandler);

            View.Inventory.InventoryMaterialSelected.AddListener(EnhanceEquipmentItemHandler);
            View.Inventory.InventoryMaterialReleased.AddListener(OnInventoryMaterialReleased);

            View.OnPlayerEquipmentLoaded.AddListener(OnPlayerEquipmentLoaded);

            // The info button opens a popup comparing the current equipment with its enhance
            // preview.
            EventDelegate.Add(View.MainItem.InfoButton.onClick, ShowEnhancePreviewDetails);
        }

        public override void OnRemove()
        {
            View.Inventory.RemoveEnhanceMaterialSignal.RemoveListener(RemoveMaterial);
            View.EnhanceTappedSignal.RemoveListener(EnhanceTappedHandler);

            View.Inventory.InventoryMaterialSelected.RemoveListener(EnhanceEquipmentItemHandler);
            View.Inventory.InventoryMaterialReleased.RemoveListener(OnInventoryMaterialReleased);

            View.OnPlayerEquipmentLoaded.RemoveListener(OnPlayerEquipmentLoaded);
            EventDelegate.Remove(View.MainItem.InfoButton.onClick, ShowEnhancePreviewDetails);
        }

        /// <summary>
        /// Both equipment fields are set before ResetUpgradeEnhance, which reads
        /// SelectedEquipment's level; the cost label is blanked because nothing is picked yet.
        /// </summary>
        private void OnPlayerEquipmentLoaded(PlayerEquipment playerEquipment)
        {
            SelectedEquipment = playerEquipment;
            _currentEnhancePreviewEquipment = playerEquipment;
            ResetUpgradeEnhance();
            View.MainItem.SetPlayerEquipment(SelectedEquipment);
            InitInventory(SelectedEquipment);
            View.EnhanceButtonLabel.text = string.Empty;
        }

        private void InitInventory(PlayerEquipment selectedEquipment)
        {
            // The sort config depends on the equipment's hero class, so it is rebuilt before
            // ReloadInventory uses it.
            View.Inventory.InventoryCellViewConfig = new InventoryCellViewConfig(false, true, false, true);
            _inventorySortConfig = InitInventorySortConfig(selectedEquipment);
            ReloadInventory();
        }

        private void ReloadInventory()
        {
            // Keeps the items that pass the config's material filter, highest sort key first;
            // RefreshMaterial then marks the picked counts on the new cells.
            _inventoryMaterials = RemoteDataModel.PlayerItemList.Items
                .Where(_inventorySortConfig.GetMaterialFilterFunc())
                .OrderByDescending(_inventorySortConfig.GetMaterialSortFunc())
                .ToList();

            View.Inventory.PopulateMaterial(_inventoryMaterials);
            View.Inventory.RefreshMaterial(_sacrificeMaterials);
        }

        private void EnhanceEquipmentItemHandler(PlayerItem material, int quantity)
        {
            // Materials with BaseEnhanceXp 0 always pass, while xp-giving materials are refused
            // with an error popup once the preview is at max level.
            var canLevelUpEquipmentMore = material.StaticItem.BaseEnhanceXp == 0 ||
                                          _currentEnhancePreviewEquipment.Level <
                                          _currentEnhancePreviewEquipment.StaticEquipment.MaxLevel;

            if (!canLevelUpEquipmentMore)
            {
                var popupView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                popupView.Populate(null, null, "ENHANCE_AT_MAX_LEVEL");
                return;
            }
                		
			// A stack that is already picked grows by a capped amount, and a new stack is added
			// with the full tapped quantity.
			if (_sacrificeMaterials.Any(x => x.StaticId == material.StaticId))
			{
				var materialToBeAdded = _inventoryMaterials.First(x=>x.StaticId==material.StaticId);
				// If the picked count already equals the inventory stack, nothing is left to add.
				if (materialToBeAdded.Quantity <= _sacrificeMaterials.First(x => x.StaticId == material.StaticId).Quantity)
				{
                    var popupView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                    popupView.Populate(null, null, "ENHANCE_MATERIAL_STACK_DEPLETED");
                    return;
				}
				
				
                var maxXp = StaticEquipmentLevel.GetXpByLevel(
                    _currentEnhancePreviewEquipment.StaticEquipment.XpCurve,
                    _currentEnhancePreviewEquipment.StaticEquipment.MaxLevel);
                // The amount is capped at what the previewed xp still needs. Example: maxXp 1000,
                // preview xp 850 and BaseEnhanceXp 40 give ceil(150/40) = 4, so a request for 10
                // adds 4. A material with no xp needs no cap.
                var amountNeeded = material.StaticItem.BaseEnhanceXp == 0 ? quantity : Mathf.Min(quantity, Mathf.CeilToInt((maxXp - _currentEnhancePreviewEquipment.Xp) / (float)material.StaticItem.BaseEnhanceXp));
                
			    var numberOfStackAdded = _sacrificeMaterials.First(x => x.StaticId == material.StaticId).Quantity; 
			    var materialQuantity = _inventoryMaterials.First(x => x.StaticId == material.StaticId).Quantity;
			    
				// Second cap: the picked count can't pass the inventory stack. Example: stack 5
				// with 3 picked turns a request capped at 4 into 2.
				if( amountNeeded > materialQuantity - numberOfStackAdded)
				{
				    amountNeeded = materialQuantity - numberOfStackAdded;
				}
				
				_sacrificeMaterials.First(x => x.StaticId == material.StaticId).Quantity += amountNeeded;
			}
			else
			{
                _sacrificeMaterials.Add(new PlayerItem {StaticId = material.StaticId, Quantity = quantity});
			}
			
            // Adds the xp of the tapped quantity to the floaty text total, then recomputes the
            // preview from the whole pick list.
            _enhanceFloatyTextXpAmount += material.StaticItem.BaseEnhanceXp * quantity;
            UpdateEnhancePreview();
        }
		
        private void OnInventoryMaterialReleased()
        {
            // show floaty text
            if (_enhanceFloatyTextXpAmount > 0)
            {
                FloatyTextManager.CreateFloatyText(FloatyTextType.UI_Experience, string.Format("+{0}", _enhanceFloatyTextXpAmount), string.Empty, string.Empty, View.MainItem.XpBar.transform.position);
                // reset
                _enhanceFloatyTextXpAmount = 0;
            }
        }

        /// <summary>
        /// Subtracts quantity from the picked stack and drops the entry at zero or below. An
        /// unpicked StaticId changes nothing, but the cells are still refreshed so the view matches
        /// the list.
        /// </summary>
        private void RemoveMaterial(PlayerItem material, int quantity)
        {
            var materialToRemove = _sacrificeMaterials.FirstOrDefault(x => x.StaticId == material.StaticId);
            if (materialToRemove == null)
            {
                View.Inventory.RefreshMaterial(_sacrificeMaterials);
                return;
			}
			
			materialToRemove.Quantity -= quantity;

			if (materialToRemove.Quantity <= 0)
			{
                _sacrificeMaterials.Remove(materialToRemove);
			}
			
            UpdateEnhancePreview();
        }

        /// <summary>
        /// Shows enhance materials only, not evo materials, ranked by the Power stat for the
        /// equipment's hero class.
        /// </summary>
        private InventorySortConfig InitInventorySortConfig(PlayerEquipment selectedEquipment)
        {
            var inventorySortConfig = new InventorySortConfig
            {
                HeroClass = selectedEquipment.StaticEquipment.HeroClass,
                EquipmentStatType = EquipmentStatType.Power,
                ShowEnhanceMaterials = true,
                ShowEvoMaterials = false
            };

            return inventorySortConfig;
        }
        
        /// <summary>
        /// Each preview starts from SelectedEquipment, not the last preview, so the full pick list
        /// is applied exactly once. The enhance button shows only while something is picked, and
        /// the select prompt only while nothing is.
        /// </summary>
        private void UpdateEnhancePreview()
        {
            var enhancePreviewResult = EnhanceServerMock.PreviewEnhance(SelectedEquipment, SacrificeItemsInfo);
            _currentEnhancePreviewEquipment = enhancePreviewResult.PlayerEquipment;
            View.Inventory.RefreshMaterial(_sacrificeMaterials);
            View.MainItem.UpdateXp(enhancePreviewResult.PlayerEquipment);
            View.MainItem.UpdatePower(_currentEnhancePreviewEquipment.PowerScore, SelectedEquipment.PowerScore);
            View.EnhanceButtonLabel.text = NumberFormatter.Format(enhancePreviewResult.EnhanceCost);

            View.EnhanceButton.gameObject.SetActive(_sacrificeMaterials.Count > 0);
            View.SelectMaterialsLabel.SetActive(_sacrificeMaterials.Count == 0);
        }

        private void ShowEnhancePreviewDetails()
        {
            var enhancePreviewResult = EnhanceServerMock.PreviewEnhance(SelectedEquipment, SacrificeItemsInfo);
            PopupManager.LoadEquipmentPopup(SelectedEquipment, enhancePreviewResult.PlayerEquipment,
                EquipmentViewConfig.EnhanceViewConfig(enhancePreviewResult));
        }

        private void EnhanceTappedHandler()
        {
            // Sends the equipment's UniqueId, the picked materials and a fresh preview built from
            // the same picks.
            var actualCommand = new EnhanceServerCommand(OnEnhanceServerCommandCompleteHandler,
                SelectedEquipment.UniqueId, SacrificeItemsInfo, RemoteDataModel, EnhanceServerMock.PreviewEnhance(SelectedEquipment, SacrificeItemsInfo));
            actualCommand.StartRequest();
        }

        /// <summary>
        /// On failure nothing changes and the picks stay. On success the picks are cleared and the
        /// equipment is reread; Single throws if the UniqueId matches no entry or more than one.
        /// </summary>
        private void OnEnhanceServerCommandCompleteHandler(bool success, List<IRemoteModel> resultobjects, FlashInfo flashInfo)
        {
            if (success)
            {
                var oldXp = SelectedEquipment.Xp;
				ResetUpgradeEnhance();
                // The enhanced piece is the one whose UniqueId the request sent.
                SelectedEquipment =
                    RemoteDataModel.PlayerEquipmentList.GetEquipments().Single(e => e.UniqueId == SelectedEquipment.UniqueId);
                InitInventory(SelectedEquipment);
                UpgradeEnhanceEquipmentCompleteSignal.Dispatch(SelectedEquipment);

                // Example: xp 400 before and 550 after shows "+150".
                oldXp = SelectedEquipment.Xp - oldXp; // new xp - old xp
                FloatyTextManager.CreateFloatyText(FloatyTextType.UI_EnhanceEquipment, string.Format("+{0}", oldXp), string.Empty, string.Empty);
                
                SfxManager.Play(StaticGameProp.EnhanceSuccessSfx);
            }
        }
        
        /// <summary>
        /// Clears all picks and hides the enhance button. The at-max label shows only when level
        /// equals max level, otherwise the select-materials prompt shows.
        /// </summary>
        private void ResetUpgradeEnhance()
        {
            _sacrificeMaterials.Clear();
            View.EnhanceButton.gameObject.SetActive(_sacrificeMaterials.Count > 0);
            View.AtMaxLevelLabel.SetActive(SelectedEquipment.Level == SelectedEquipment.StaticEquipment.MaxLevel);
            View.SelectMaterialsLabel.SetActive(SelectedEquipment.Level != SelectedEquipment.StaticEquipment.MaxLevel && _sacrificeMaterials.Count == 0);
        }
    }
}
