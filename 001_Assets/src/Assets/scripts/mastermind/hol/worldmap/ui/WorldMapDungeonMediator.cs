/*
 * Wires the dungeon overlay view to game signals and popups. OnRegister gives the view the map
 * camera and the UI camera for its layer, then subscribes handlers that OnRemove unsubscribes in
 * matching pairs. Multiplier changes, finished cooldowns and attempt resets all rebuild the view
 * for the selected dungeon, while the difficulty arrows move that selection within the group.
 * Entering either auto-completes, shows a one-time equipment prompt or starts the dungeon; closing
 * clears the shown dungeons before hiding the overlay.
 */
using System.Linq;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.battle.gamemodes;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.popups.equipment;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.hol.popups;
using mastermind.hol.store;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap.ui
{
	public class WorldMapDungeonMediator : Mediator
	{
		/// <summary>
		/// Static, so it is shared by every instance: once the upgrade prompt has appeared, later
		/// taps skip it for as long as the class stays loaded.
		/// </summary>
		private static bool _sSeenEquipmentPrompt = false;
		[Inject] public EnterDungeonSignal EnterDungeonSignal { get; set; }
		[Inject] public WorldMapDungeonView View { get; set; }
		[Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)] public IPopupManager WorldMapPopupManager { get; set; }
		[Inject(WorldMapContext.WorldMapElement.WorldMapCameraView)] public WorldMapCameraView WorldMapCameraView { get; set; }
		[Inject] public WorldMapShowDungeonViewSignal WorldMapShowDungeonViewSignal { get; set; }
		[Inject] public IPopupManager PopupManager { get; set; }
		[Inject] public IRemoteDataModel RemoteDataModel { get; set; }
		[Inject] public FinishDungeonCooldownRequestSignal FinishDungeonCooldownRequestSignal { get; set; }
		[Inject] public FinishDungeonCooldownSuccessSignal FinishDungeonCooldownSuccessSignal { get; set; }
		[Inject] public ResetDungeonAttemptsSuccessSignal ResetDungeonAttemptsSuccessSignal { get; set; }
		[Inject] public AutoCompleteDungeonSignal AutoCompleteDungeonSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			View.Initalize(WorldMapCameraView.GetComponent<UnityEngine.Camera>(), NGUITools.FindCameraForLayer(View.gameObject.layer));
			View.DungeonLootTapped.AddListener(OnDungeonLootTapped);
			View.LootMultiplierStepper.OnValueChanged.AddListener(OnLootMultiplierChanged);
			View.CloseOverlaySignal.AddListener(OnOverlayClose);
			FinishDungeonCooldownSuccessSignal.AddListener(OnRefreshDungeon);
			ResetDungeonAttemptsSuccessSignal.AddListener(OnRefreshDungeon);
			EventDelegate.Add(View.EnterDungeonButton.onClick, new EventDelegate.Callback(OnEnterTapped));
			// The hard-currency enter button shares OnEnterTapped, so both buttons go through the
			// same three-way decision.
			EventDelegate.Add(View.EnterDungeonHardCurrencyButton.onClick, new EventDelegate.Callback(OnEnterTapped));
			EventDelegate.Add(View.DifficultyRightButton.onClick, new EventDelegate.Callback(IncreaseDifficulty));
			EventDelegate.Add(View.DifficultyLeftButton.onClick, new EventDelegate.Callback(DecreaseDifficulty));
			EventDelegate.Add(View.FinishCooldownHardCurrencyButton.onClick, new EventDelegate.Callback(FinishCooldownHardCurrencyTapped));
			EventDelegate.Add(View.AddAttemptsHardCurrencyButton.onClick, new EventDelegate.Callback(AddAttemptsHardCurrencyTapped));
		}

		public override void OnRemove()
		{
			View.DungeonLootTapped.RemoveListener(OnDungeonLootTapped);
			View.LootMultiplierStepper.OnValueChanged.RemoveListener(OnLootMultiplierChanged);
			View.CloseOverlaySignal.RemoveListener(OnOverlayClose);
			FinishDungeonCooldownSuccessSignal.RemoveListener(OnRefreshDungeon);
			ResetDungeonAttemptsSuccessSignal.RemoveListener(OnRefreshDungeon);
			EventDelegate.Remove(View.EnterDungeonButton.onClick, new EventDelegate.Callback(OnEnterTapped));
			EventDelegate.Remove(View.EnterDungeonHardCurrencyButton.onClick, new EventDelegate.Callback(OnEnterTapped));
			EventDelegate.Remove(View.DifficultyRightButton.onClick, new EventDelegate.Callback(IncreaseDifficulty));
			EventDelegate.Remove(View.DifficultyLeftButton.onClick, new EventDelegate.Callback(DecreaseDifficulty));
			EventDelegate.Remove(View.FinishCooldownHardCurrencyButton.onClick, new EventDelegate.Callback(FinishCooldownHardCurrencyTapped));
			EventDelegate.Remove(View.AddAttemptsHardCurrencyButton.onClick, new EventDelegate.Callback(AddAttemptsHardCurrencyTapped));
			base.OnRemove();
		}

		private void OnLootMultiplierChanged(UINumericStepper stepper, int value)
		{
			// Rebuilds with the same dungeon index and world location, so only the
			// multiplier-dependent content changes.
			View.PopulateDungeonGroup(View.DungeonGroup, View.DungeonGroup.IndexOf(View.CurrentDungeon), View.LootMultiplierStepper.Value, View.WorldLocation);
		}

		private void OnRefreshDungeon()
		{
			View.PopulateDungeonGroup(View.DungeonGroup, View.DungeonGroup.IndexOf(View.CurrentDungeon), View.LootMultiplierStepper.Value, View.WorldLocation);
		}

		private void OnEnterTapped()
		{
			if (View.CurrentDungeon.Type == DungeonType.Normal)
			{
				InAppNotificationManager.FightNewPveDungeons.MarkAsSeen(View.CurrentDungeon.Id);
			}

			// Auto-complete applies only when the toggle is visible, switched on, and the player
			// is VIP. The overlay closes first, and the multiplier is passed both inside the game
			// mode and on its own.
			if (View.AutoCompleteToggle.gameObject.activeSelf
				&& View.AutoCompleteToggle.value
				&& RemoteDataModel.Player.IsVip())
			{
				OnOverlayClose();
				AutoCompleteDungeonSignal.Dispatch(
					new NormalGameMode(View.CurrentDungeon, View.LootMultiplierStepper.Value, WorldMapCameraView.GetRigPosition()),
					View.LootMultiplierStepper.Value
				);
			}
			else if (!_sSeenEquipmentPrompt
				&& !RemoteDataModel.HasEnhancedEquipment()
				&& (float)RemoteDataModel.GetPlayerPower() / View.CurrentDungeon.DifficultyPower
					<= StaticGameProp.UpgradeWarningThreshold)
			{
				// Reached when the prompt is unseen, the player has no enhanced equipment, and
				// power divided by DifficultyPower is at or below the threshold; the float cast
				// keeps 800 / 1000 as 0.8. The dungeon is not entered on this tap.
				_sSeenEquipmentPrompt = true;
				PopupManager.LoadPopup<UpgradeEquipmentPromptPopupView>(Popups.UpgradeEquipmentPrompt);
			}
			else
			{
				// Normal entry: close the overlay, then pass the dungeon, the multiplier and the
				// camera rig position to EnterDungeonSignal.
				OnOverlayClose();
				EnterDungeonSignal.Dispatch(new NormalGameMode(View.CurrentDungeon, View.LootMultiplierStepper.Value, WorldMapCameraView.GetRigPosition()));
			}
		}

		private void OnOverlayClose()
		{
			// The empty dungeon list is dispatched first, and then the overlay is hidden through
			// the world-map popup manager rather than the general one.
			WorldMapShowDungeonViewSignal.Dispatch(new System.Collections.Generic.List<IStaticDungeon>());
			WorldMapPopupManager.HideOverlay<WorldMapDungeonView>();
		}

		private void IncreaseDifficulty()
		{
			var currentIndex = View.DungeonGroup.IndexOf(View.CurrentDungeon);
			// Clamped to the last index; with three dungeons at index 2 it stays 2 and nothing is
			// rebuilt. If CurrentDungeon is not in the group, IndexOf gives -1 and this selects
			// index 0.
			var newIndex = System.Math.Min(currentIndex + 1, View.DungeonGroup.Count - 1);
			if (currentIndex != newIndex)
			{
				View.PopulateDungeonGroup(View.DungeonGroup, newIndex, View.LootMultiplierStepper.Value, View.WorldLocation);
			}
		}

		private void DecreaseDifficulty()
		{
			var currentIndex = View.DungeonGroup.IndexOf(View.CurrentDungeon);
			// Clamped at 0, so nothing changes from index 0. A dungeon missing from the group (-1)
			// also lands on 0 and triggers a rebuild.
			var newIndex = System.Math.Max(currentIndex - 1, 0);
			if (currentIndex != newIndex)
			{
				View.PopulateDungeonGroup(View.DungeonGroup, newIndex, View.LootMultiplierStepper.Value, View.WorldLocation);
			}
		}

		private void FinishCooldownHardCurrencyTapped()
		{
			var info = CurrentDungeonCooldownInfo();
			// Only a dungeon with a cooldown that is currently running can be finished. The
			// request is keyed by GroupId because cooldown info is tracked per group.
			if (info != null && View.CurrentDungeon.CooldownMinutes > 0 && info.InCooldown())
			{
				FinishDungeonCooldownRequestSignal.Dispatch(View.CurrentDungeon.GroupId);
			}
		}

		private void AddAttemptsHardCurrencyTapped()
		{
			var info = CurrentDungeonCooldownInfo();
			// Applies only when the dungeon caps attempts and the cap has been reached; with a cap
			// of 0, this button does nothing.
			if (info != null && View.CurrentDungeon.MaxNumAttemptsPerRecurrence > 0
				&& info.GetCurrentRecurrenceNumAttempted() >= View.CurrentDungeon.MaxNumAttemptsPerRecurrence)
			{
				// Comparing the resets already used with the player's allowed maximum decides
				// between an OUT_OF_ATTEMPT_RESETS error and the add-attempts popup.
				if (info.GetCurrentRecurrenceNumResets() >= View.CurrentDungeon.GetMaxNumResetsPerRecurrence(RemoteDataModel.Player))
				{
					var popup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
					popup.Populate(null, null, "OUT_OF_ATTEMPT_RESETS");
				}
				else
				{
					var popup = PopupManager.LoadPopup<AddDungeonAttemptsPopupView>(Popups.AddDungeonAttempts);
					popup.Populate(View.CurrentDungeon, info, "ADD_ATTEMPTS_MSG");
				}
			}
		}

		private DungeonCooldownInfo CurrentDungeonCooldownInfo()
		{
			DungeonCooldownInfo info = null;
			// Returns null when the dungeon is inactive, when the player dungeon list or its
			// cooldown info is absent, or when no entry matches the dungeon's GroupId.
			if (View.CurrentDungeon.IsActive() && RemoteDataModel.PlayerDungeonList != null && RemoteDataModel.PlayerDungeonList.CooldownInfo != null)
			{
				info = RemoteDataModel.PlayerDungeonList.CooldownInfo.FirstOrDefault((DungeonCooldownInfo info2) => info2.GroupId == View.CurrentDungeon.GroupId);
			}
			return info;
		}

		private void OnDungeonLootTapped()
		{
			var view = PopupManager.LoadPopup<LootView>(Popups.LootView);
			view.ShowLootItems(View.CurrentDungeon.PossibleLoot());
		}
	}
}
