/*
 * Shows a single reward crate that is opened into its loot. Populate copies a CrateReward into
 * private fields, resets every container to the closed state and pre-fills LootContainer.
 * RevealLoot is a coroutine that plays the opening effect and, for duplicates, later swaps in the
 * salvage result; RevealLootImmediate skips straight to the final state. Taps on any loot
 * container become RewardTapped or RewardItemTapped dispatches, and effects go out through
 * PlayUiVfxSignal. The three private reward fields are shared by all these methods, so Populate
 * must run before the others.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.main;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.popups.reward;
using mastermind.UI;
using UnityEngine;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.popups.reward
{
	public class RewardCrateView : MonoBehaviour
	{
		/// <summary>
		/// Single slot for ordinary loot; PopulateDupeLoot replaces it with the dual layout: Left
		/// shows the first reward item, Right the second and Top the salvaged equipment, arranged
		/// by DualLootTable.
		/// </summary>
		[SerializeField] public RewardCrateLootView LootContainer;
		[SerializeField] public RewardCrateLootView DualLootContainerLeft;
		[SerializeField] public RewardCrateLootView DualLootContainerRight;
		[SerializeField] public RewardCrateLootView DualLootContainerTop;
		[SerializeField] public UIWidget CrateContainer;
		[SerializeField] public UISprite CrateSprite;
		[SerializeField] public UILabel QuantityLabel;
		[SerializeField] public UILabel DuplicateLabel;
		[SerializeField] public UILabel StatBoostLabel;
		[SerializeField] public UITable DualLootTable;

		/// <summary>
		/// Set true by RevealLootImmediate, and by RevealLoot only in its duplicate branch once the
		/// final loot is on screen.
		/// </summary>
		public bool IsOpen { get; set; }

		private List<PlayerItem> _rewardItem;
		private PlayerEquipment _rewardEquipment;
		private IStaticEquipment _salvagedEquipment;

		/// <summary>
		/// Raised by the tap handlers; the top duplicate slot raises RewardTapped with the player's
		/// owned copy of the salvaged equipment rather than a reward.
		/// </summary>
		internal Signal<PlayerItem> RewardItemTapped = new Signal<PlayerItem>();
		internal Signal<PlayerEquipment> RewardTapped = new Signal<PlayerEquipment>();
		internal Signal<int, UIFxConfig> PlayUiVfxSignal = new Signal<int, UIFxConfig>();

		public void Populate(CrateReward crateReward)
		{
			// Kept in fields because RevealLoot, RevealLootImmediate, PopulateDupeLoot and the tap
			// handlers all read these rather than the CrateReward.
			_rewardEquipment = crateReward.RewardEquipment;
			_rewardItem = crateReward.RewardItem;
			_salvagedEquipment = crateReward.SalvagedFromEquipment;

			// Start from the closed-crate state: every loot slot and label hidden, only the crate
			// visible.
			LootContainer.gameObject.SetActive(false);
			DualLootContainerTop.gameObject.SetActive(false);
			DualLootContainerLeft.gameObject.SetActive(false);
			DualLootContainerRight.gameObject.SetActive(false);
			CrateContainer.gameObject.SetActive(true);
			DuplicateLabel.gameObject.SetActive(false);
			StatBoostLabel.gameObject.SetActive(false);

			EventDelegate.Add(LootContainer.LootButton.onClick, () => OnRewardTapped());
			// Left and right map to indexes 0 and 1 of the reward item list; the single container
			// uses index 0.
			EventDelegate.Add(DualLootContainerLeft.LootButton.onClick, () => OnRewardTapped(0));
			EventDelegate.Add(DualLootContainerRight.LootButton.onClick, () => OnRewardTapped(1));
			EventDelegate.Add(DualLootContainerTop.LootButton.onClick, () =>
			{
				// The top slot holds a static definition, so the tap looks up the player's
				// equipment with the same static id and dispatches nothing when none is found.
				var playerEquipment = RemoteDataModel.Instance.PlayerEquipmentList.GetEquipments(x => x.StaticId == _salvagedEquipment.Id).FirstOrDefault();
				if (playerEquipment != null)
					RewardTapped.Dispatch(playerEquipment);
			});

			// crate icon and animation
			var crateSpriteName = crateReward.CrateIcon;
			// An explicit crate icon wins; the salvaged equipment's icon is used only when none
			// was given.
			if (_salvagedEquipment != null && crateSpriteName == null)
				crateSpriteName = _salvagedEquipment.CrateIcon;

			// Cleared first so the previous sprite isn't shown while the atlas loads in the
			// callback.
			CrateSprite.atlas = null;
			CrateSprite.spriteName = null;
			AtlasLoader.Instance.LoadAtlasForSprite(crateSpriteName, atlas =>
			{
				CrateSprite.atlas = atlas;
				CrateSprite.spriteName = crateSpriteName;
			});

			// quantity
			if (crateReward.Quantity > 1)
			{
				// For a Quantity of 3 both the crate label and the loot label read "x3"; 1 or less
				// hides both.
				var quantity = string.Format("x{0}", crateReward.Quantity);
				QuantityLabel.text = quantity;
				QuantityLabel.gameObject.SetActive(true);

				LootContainer.LootQuantityLabel.text = quantity;
				LootContainer.LootQuantityLabel.gameObject.SetActive(true);
			}
			else
			{
				QuantityLabel.gameObject.SetActive(false);
				LootContainer.LootQuantityLabel.gameObject.SetActive(false);
			}

			// normal loot, equipment duplicate, or material duplicate
			if (_salvagedEquipment != null)
			{
				// For a duplicate the crate first reveals the salvaged equipment; RevealLoot later
				// replaces it with the actual reward.
				LootContainer.PopulateEquipment(_salvagedEquipment);
			}
			else if (_rewardEquipment != null)
			{
				LootContainer.PopulateEquipment(_rewardEquipment.StaticEquipment);
			}
			else if (_rewardItem != null)
			{
				// More than one item goes straight to the dual-slot duplicate layout.
				if (_rewardItem.Count > 1)
				{
					PopulateDupeLoot();
				}
				else
				{
					LootContainer.PopulateItem(_rewardItem.First().StaticItem);
				}
			}
		}

		/// <summary>
		/// Coroutine: hides the crate, plays the opening effect and shows the loot, then waits.
		/// Non-duplicate crates end after that wait; duplicates go on to a floaty text, a second
		/// effect and the swap to the real reward.
		/// </summary>
		public IEnumerator RevealLoot()
		{
			CrateContainer.gameObject.SetActive(false);

			// The crate's world position is projected to screen space with its own UI camera, then
			// back to world space with the camera of AppPoolContainer's layer; start and
			// destination are equal so the effect stays over the crate.
			Vector3 crateViewScreenPoint = NGUITools.FindCameraForLayer(gameObject.layer).WorldToScreenPoint(gameObject.transform.position);
			Vector3 fxWorldPoint = NGUITools.FindCameraForLayer(MainContext.AppPoolContainer.gameObject.layer).ScreenToWorldPoint(crateViewScreenPoint);

			PlayUiVfxSignal.Dispatch(StaticGameProp.RewardOpenCrateFx, new UIFxConfig
			{
				Duration = StaticGameProp.RewardCrateFxSeconds,
				StaticSfxId = StaticGameProp.RewardOpenCrateSfx,
				ScreenPositionStart = fxWorldPoint,
				ScreenPositionDestination = fxWorldPoint
			});

			LootContainer.gameObject.SetActive(true);

			yield return new WaitForSeconds(StaticGameProp.RewardCrateDurationSeconds);

			if (_salvagedEquipment != null)
			{
				yield return new WaitForSeconds(StaticGameProp.RewardDuplicateFloatyDelaySeconds);

				var duplicateFloaty = LocalizationModel.Instance.Get("FLOATYTEXT_DUPLICATE");
				FloatyTextManager.CreateFloatyText(FloatyTextType.UI_Salvage, duplicateFloaty, LootContainer.LootSprite.gameObject);

				// Read again after the waits so the second effect uses the view's current
				// position.
				crateViewScreenPoint = NGUITools.FindCameraForLayer(gameObject.layer).WorldToScreenPoint(gameObject.transform.position);
				fxWorldPoint = NGUITools.FindCameraForLayer(MainContext.AppPoolContainer.gameObject.layer).ScreenToWorldPoint(crateViewScreenPoint);
				PlayUiVfxSignal.Dispatch(StaticGameProp.RewardDuplicateFx, new UIFxConfig
				{
					Duration = StaticGameProp.RewardDuplicateFxDurationSeconds,
					StaticSfxId = StaticGameProp.RewardDuplicateSfx,
					ScreenPositionStart = fxWorldPoint,
					ScreenPositionDestination = fxWorldPoint
				});

				// Swap the revealed salvaged equipment for the real reward: equipment in the
				// single slot, or items in the dual layout.
				if (_rewardEquipment != null)
				{
					LootContainer.PopulateEquipment(_rewardEquipment.StaticEquipment);
				}
				else if (_rewardItem != null)
				{
					PopulateDupeLoot();
				}

				// Set before the final wait, so IsOpen is already true while the duplicate effect
				// still plays.
				IsOpen = true;
				yield return new WaitForSeconds(StaticGameProp.RewardDuplicateSeconds);
			}
		}

		/// <summary>
		/// Switches from the single slot to the dual layout with the DUPLICATE label and an
		/// optional stat-boost note. It reads _salvagedEquipment and _rewardItem[0] directly, so
		/// both must be set; the right slot is filled only when a second item exists.
		/// </summary>
		private void PopulateDupeLoot()
		{
			LootContainer.gameObject.SetActive(false);

			DualLootContainerTop.LootQuantityLabel.gameObject.SetActive(false);
			DualLootContainerTop.gameObject.SetActive(true);
			DualLootContainerTop.PopulateEquipment(_salvagedEquipment);
			DuplicateLabel.gameObject.SetActive(true);

			// salvage stat percentage
			if (_salvagedEquipment.SalvageStatBoost > 0)
			{
				// If the player's copy already has StatBoost nearly equal to MaxStatBoost, a max
				// message replaces the number. Otherwise the boost is scaled by 100 and floored:
				// 0.125 shows as 12.
				var statCapped = false;
				var playerEquipment = RemoteDataModel.Instance.PlayerEquipmentList.GetEquipments(x => x.StaticId == _salvagedEquipment.Id).FirstOrDefault();
				if (playerEquipment != null)
					statCapped = MathUtil.NearlyEqualf(playerEquipment.StatBoost, playerEquipment.StaticEquipment.MaxStatBoost);

				StatBoostLabel.gameObject.SetActive(true);
				if (statCapped)
					StatBoostLabel.SetKey("REWARD_STAT_BOOST_MAX");
				else
					StatBoostLabel.SetKey("REWARD_STAT_BOOST",
						((long)Mathf.FloorToInt(_salvagedEquipment.SalvageStatBoost * 100)).Format());
			}

			// normal item
			var q = _rewardItem[0].Quantity > 1 ? string.Format("x{0}", _rewardItem[0].Quantity) : string.Empty;
			// Quantity text is empty for 1 and "x5" for 5; setting it each time also clears text
			// left from an earlier populate.
			DualLootContainerLeft.LootQuantityLabel.text = q;
			DualLootContainerLeft.gameObject.SetActive(true);
			DualLootContainerLeft.PopulateItem(_rewardItem[0].StaticItem);

			// salvaged items
			if (_rewardItem.Count > 1)
			{
				q = _rewardItem[1].Quantity > 1 ? string.Format("x{0}", _rewardItem[1].Quantity) : string.Empty;
				DualLootContainerRight.LootQuantityLabel.text = q;
				DualLootContainerRight.gameObject.SetActive(true);
				DualLootContainerRight.PopulateItem(_rewardItem[1].StaticItem);
			}

			// Re-laid out after the slots' visibility has been set.
			DualLootTable.Reposition();
		}

		/// <summary>
		/// Jumps to the final state. StopAllCoroutines halts any RevealLoot on this view so it
		/// cannot later overwrite this result.
		/// </summary>
		public void RevealLootImmediate()
		{
			StopAllCoroutines();

			LootContainer.gameObject.SetActive(true);
			CrateContainer.gameObject.SetActive(false);

			// normal loot or dupe loot
			if (_rewardEquipment != null)
			{
				// Unlike Populate, the salvaged equipment is never shown here, only the actual
				// reward.
				LootContainer.PopulateEquipment(_rewardEquipment.StaticEquipment);
			}
			else if (_rewardItem != null)
			{
				if (_rewardItem.Count > 1)
				{
					PopulateDupeLoot();
				}
				else
				{
					// The single slot's quantity comes from the item's own Quantity, not the
					// crate's.
					if (_rewardItem[0].Quantity > 1)
					{
						var quantity = string.Format("x{0}", _rewardItem[0].Quantity);
						LootContainer.LootQuantityLabel.text = quantity;
						LootContainer.LootQuantityLabel.gameObject.SetActive(true);
					}

					LootContainer.PopulateItem(_rewardItem.First().StaticItem);
				}
			}

			IsOpen = true;
		}

		/// <summary>
		/// Dispatches the equipment when there is one; otherwise the item at index, which is 0 for
		/// the single slot and 0 or 1 for the dual slots.
		/// </summary>
		private void OnRewardTapped(int index = 0)
		{
			if (_rewardEquipment != null)
			{
				RewardTapped.Dispatch(_rewardEquipment);
			}
			else if (_rewardItem != null)
			{
				RewardItemTapped.Dispatch(_rewardItem[index]);
			}
		}
	}
}
