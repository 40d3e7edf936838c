/*
 * Opens the dungeon overlay for a group of dungeons once the world map camera has finished
 * zooming. A coroutine waits frame by frame, loads the WorldMapDungeonView overlay through the
 * popup manager, fills it with the group, the selected dungeon's index, its first loot multiplier
 * and the world location, and then dispatches the show-dungeon-view signal with the group.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.tutorial;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap.ui;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.gamedata.util;
using strange.extensions.command.impl;
using System.Collections;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap.commands
{
	public class WorldMapLoadDungeonViewCommand : Command
	{
		[Inject] public List<IStaticDungeon> DungeonGroup { get; set; }
		[Inject] public IStaticDungeon SelectedDungeon { get; set; }
		[Inject] public IStaticWorldLocation WorldLocation { get; set; }
		[Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
		public IPopupManager PopupManager { get; set; }
		[Inject(WorldMapContext.WorldMapElement.WorldMapCameraView)]
		public WorldMapCameraView WorldMapCameraView { get; set; }
		[Inject]
		public WorldMapShowDungeonViewSignal WorldMapShowDungeonViewSignal { get; set; }
		[Inject]
		public ITutorialController TutorialController { get; set; }

		public override void Execute()
		{
			// Runs the wait on ThreadHelper's coroutine runner, so Execute returns before the
			// overlay is shown.
			ThreadHelper.Instance.StartCoroutine(WaitForZoomAndLaunch());
		}

		/// <summary>
		/// Polls at the end of each frame. An active tutorial skips the wait entirely, so the
		/// overlay opens even mid-zoom.
		/// </summary>
		private IEnumerator WaitForZoomAndLaunch()
		{
			// wait for the camera to become zoomed in before showing the overlay
			while (WorldMapCameraView.IsZooming() && !TutorialController.HasActiveTutorial)
				yield return new WaitForEndOfFrame();

			var dungeonView = PopupManager.LoadOverlay<WorldMapDungeonView>();
			// IndexOf yields -1 if the selected dungeon is not in the group. LootMultiplierCost
			// must hold at least one entry.
			dungeonView.PopulateDungeonGroup(DungeonGroup, DungeonGroup.IndexOf(SelectedDungeon), SelectedDungeon.LootMultiplierCost[0].Multiplier, WorldLocation);
			WorldMapShowDungeonViewSignal.Dispatch(DungeonGroup);
		}
	}
}
