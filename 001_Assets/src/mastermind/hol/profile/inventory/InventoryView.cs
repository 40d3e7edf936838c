/*
 * Fills a scrolling NGUI grid with either equipment or material cells from two prefabs, and relays
 * each cell's tap and release signals through its own signals. Each Populate method clears the old
 * cells, sizes grid cells from the prefab widget, then repositions and resets the scroll. The
 * Refresh, Select and ScrollTo methods walk existing cells, so the matching Populate must run
 * first. A size change on the root widget recomputes the column count.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.profile.inventory;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.equipment;
using strange.extensions.signal.impl;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.main;
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace mastermind.hol.profile.inventory
{
	public class InventoryView : MonoBehaviour
	{
		[SerializeField] public UIGrid Grid;
		[SerializeField] public UIScrollView ScrollView;

		/// <summary>
		/// This is optional. When it is set, it is handed to every new cell; otherwise each cell
		/// keeps its own ViewConfig.
		/// </summary>
		public Assets.scripts.mastermind.hol.profile.inventory.InventoryCellViewConfig InventoryCellViewConfig = null;

		internal Signal<PlayerEquipment> InventoryEquipmentSelected = new Signal<PlayerEquipment>();
		internal Signal<PlayerItem, int> InventoryMaterialSelected = new Signal<PlayerItem, int>();
		internal Signal InventoryMaterialReleased = new Signal();

		// used for removing enhance materials by tapping on the cell
		internal Signal<PlayerItem, int> RemoveEnhanceMaterialSignal = new Signal<PlayerItem, int>();

		/// <summary>
		/// The subscription made here is dropped in OnDestroy by clearing onChange, which also
		/// removes any other handlers on that widget.
		/// </summary>
		protected void Awake()
		{
			var widget = GetComponent<UIWidget>();
			widget.onChange += OnSizeToObjectChange;
		}

		protected void OnDestroy()
		{
			var widget = GetComponent<UIWidget>();
			widget.onChange = null;
		}

		public void PopulateEquipment(List<PlayerEquipment> playerEquipmentList, List<PlayerEquipment> currentPlayerEquipment, List<int> disabledEquipmentIds, MmDateTime lastSeenTime)
		{
			CleanupCells();

			var invCellPrefab = Resources.Load<GameObject>("scenes/equipment/InventoryCellView");
			var widget = invCellPrefab.GetComponent<UIWidget>();
			// Grid spacing equals the prefab's widget size, and OnSizeToObjectChange divides by
			// this width.
			Grid.cellHeight = widget.height;
			Grid.cellWidth = widget.width;

			foreach (var playerEquipment in playerEquipmentList)
			{                
				var addedGo = NGUITools.AddChild(Grid.gameObject, invCellPrefab);
				var invCell = addedGo.GetComponent<InventoryCellView>();

				invCell.EquipmentTappedSignal.AddListener(OnEquipmentSelected);
				if (InventoryCellViewConfig != null)
				{
					invCell.ViewConfig = InventoryCellViewConfig;
				}

				// Finds the equipped item in the same slot. SingleOrDefault yields null when none
				// matches and throws when more than one equipped item shares the slot.
				var equippedEquipment = currentPlayerEquipment.SingleOrDefault(equipment => equipment.StaticEquipment.Slot.Id == playerEquipment.StaticEquipment.Slot.Id);
				invCell.PopulateEquipment(playerEquipment, equippedEquipment, lastSeenTime); // we don't want to display the red exclamation for equipped items
			}

			Grid.Reposition();
			ScrollView.ResetPosition();
		}

		public void PopulateMaterial(List<PlayerItem> materialList)
		{
			CleanupCells();

			var invCellPrefab = Resources.Load<GameObject>("scenes/equipment/InventoryMaterialCellView");
			var widget = invCellPrefab.GetComponent<UIWidget>();
			Grid.cellHeight = widget.height;
			Grid.cellWidth = widget.width;

			foreach (var material in materialList)
			{                
				var addedGo = NGUITools.AddChild(Grid.gameObject, invCellPrefab);
				var invCell = addedGo.GetComponent<InventoryCellView>();

				invCell.MaterialTappedSignal.AddListener(OnMaterialSelected);
				invCell.MaterialReleaseSignal.AddListener(OnMaterialReleased);
				if (InventoryCellViewConfig != null)
				{
					invCell.ViewConfig = InventoryCellViewConfig;
				}
				invCell.PopulateMaterial(material);

				// Subscribe to signal for when the user taps on the cell and expects the cell to remove an enhancing material
				invCell.RemoveEnhanceMaterialSignal.AddListener(OnRemoveTapped);
			}

			Grid.Reposition();
			ScrollView.ResetPosition();
		}

		public void RefreshEquipment(List<PlayerEquipment> equipment)
		{
			Grid.GetChildList().ForEach(x =>
				{
					var cellView = x.GetComponent<InventoryCellView>();
					// Each cell is matched by slot id to an item in the given list; null is passed
					// when no item fills that slot.
					var equippedEquipment = equipment.FirstOrDefault(
						playerEquipment => playerEquipment.StaticEquipment.Slot.Id == cellView.PlayerEquipment.StaticEquipment.Slot.Id);
					cellView.UpdateEquipment(equippedEquipment);
				});
		}

		public void RefreshMaterial(List<PlayerItem> sacrificeMaterials)
		{
			Grid.GetChildList().ForEach(x =>
				{
					var cellView = x.GetComponent<InventoryCellView>();
					// Passes the quantity of the first sacrifice entry with the same static id, or
					// 0 when none matches. For example, a sacrifice list of [ore x3] gives the ore
					// cell 3 and every other cell 0.
					cellView.UpdateUsedMaterialCount(sacrificeMaterials.Any(mat => mat.StaticId == cellView.PlayerItem.StaticId) ?
						sacrificeMaterials.First(mat => mat.StaticId == cellView.PlayerItem.StaticId).Quantity : 0);

				    cellView.GetComponent<MMButton>().SoundEffect = ButtonTapSfxType.AddEnhanceMaterial; //enhance materials if tapped before releasing makes sound
				});			
		}

		public void RefreshMaterialCount(PlayerItem playerItem)
		{
			Grid.GetChildList().ForEach( x => {
				var cellView = x.GetComponent<InventoryCellView>();
				// Only cells whose item shares the static id are repopulated; the others are left
				// as they are.
				if (cellView.PlayerItem.StaticId == playerItem.StaticId)
				{
					cellView.PopulateMaterial(playerItem);
				}
			});
		}

		public void SelectEquipment(PlayerEquipment equipment)
		{
			if (equipment == null)
			{
				return;
			}

			foreach (Transform child in Grid.GetChildList())
			{
				var cellView = child.GetComponent<InventoryCellView>();

				// Matches by UniqueId and stops at the first matching cell.
				if (cellView.PlayerEquipment.UniqueId == equipment.UniqueId)
				{
					cellView.SelectionToggle.value = true;
					break;
				}
			}
		}

		public void ScrollTo(PlayerEquipment equipment)
		{
			int iIndex = 0;
			foreach (Transform child in Grid.GetChildList())
			{
				var cellView = child.GetComponent<InventoryCellView>();

				// Unlike SelectEquipment, this compares references, so the argument must be the
				// same object the cell was populated with. iIndex counts cells in child-list
				// order.
				if (cellView.PlayerEquipment == equipment)
				{
					ScrollView.ScrollToIndex(Grid, iIndex);
					break;
				}
				iIndex++;
			}
		}

		private void OnEquipmentSelected(PlayerEquipment playerEquipment)
		{
			InventoryEquipmentSelected.Dispatch(playerEquipment);
		}

		private void OnMaterialSelected(PlayerItem material, int quantity)
		{
			InventoryMaterialSelected.Dispatch(material, quantity);
		}

		private void OnMaterialReleased()
		{
			InventoryMaterialReleased.Dispatch();
		}

		/// <summary>
		/// Cell signals that the user has tapped on it and expects material removal
		/// so send signal to model to diminish the count of specific material
		/// </summary>
		private void OnRemoveTapped(PlayerItem equipment, int quantity)
		{
			RemoveEnhanceMaterialSignal.Dispatch(equipment, quantity);
		}

		private void CleanupCells()
		{
			Grid.enabled = true;

			// Detaches this view's equipment-tap handler from each cell before the cell is
			// destroyed.
			Grid.GetChildList().ForEach( x => x.GetComponent<InventoryCellView>().EquipmentTappedSignal.RemoveListener(OnEquipmentSelected));
			// Destroys child 0 until none remain. This relies on NGUITools.Destroy detaching the
			// child right away; otherwise childCount would not fall.
			while (Grid.transform.childCount > 0)
			{
				NGUITools.Destroy(Grid.transform.GetChild(0).gameObject);
			}
		}

		private void OnSizeToObjectChange()
		{
			var widget = GetComponent<UIWidget>();
			// This is how many cells fit across. For example, a 500-wide widget with 120-wide
			// cells gives floor(4.17) = 4. The grid repositions only when the count changes, but
			// the scroll view always resets.
			var columns = (int)System.Math.Floor(widget.width / Grid.cellWidth);
			if (columns != Grid.maxPerLine)
			{
				Grid.maxPerLine = columns;
				Grid.Reposition();
			}
			ScrollView.ResetPosition();
		}
	}
}
