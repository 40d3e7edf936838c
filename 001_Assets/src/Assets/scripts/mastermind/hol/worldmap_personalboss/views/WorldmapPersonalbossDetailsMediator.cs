/*
 * Connects the personal boss details overlay to its buttons, its close signal and the shared
 * PersonalbossManager. OnRegister hooks the clicks, the close signal and the failed-entry signal.
 * The manager listener is added only while the mediator is active. On a manager change the overlay
 * redraws if the manager's Model is still the one shown, and closes if another model has replaced
 * it. Entering dispatches a personal boss game mode for the first difficulty. A failed entry
 * requests fresh boss info.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.main;
using mastermind.hol.popups;
using mastermind.hol.worldmap_personalboss;
using UnityEngine;
using Assets.scripts.mastermind.hol.battle.gamemodes;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_personalboss.models;
using Assets.scripts.mastermind.hol.worldmap_personalboss;
using Assets.scripts.mastermind.hol.worldmap_raidboss;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.views
{
    public class WorldmapPersonalbossDetailsMediator : Mediator
    {
		[Inject] public WorldmapPersonalbossDetailsView View { get; set; }

		[Inject] public IPopupManager PopupManager { get; set; }
		[Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)] public IPopupManager WorldMapPopupManager { get; set; }

		[Inject(WorldMapContext.WorldMapElement.WorldMapCameraView)] public WorldMapCameraView WorldMapCameraView { get; set; }

		[Inject] public EnterDungeonSignal EnterDungeonSignal { get; set; }
		[Inject] public EnterDungeonFailedSignal EnterDungeonFailedSignal { get; set; }
        [Inject] public GetPersonalBossInfoSignal GetPersonalBossInfoSignal { get; set; }

        [Inject]
        public WorldmapOnBossDetailsHiddenSignal WorldmapOnBossDetailsHiddenSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

		    // Gives the view the world map camera and the UI camera that renders the view's own
		    // layer.
		    View.Initalize(WorldMapCameraView.GetComponent<Camera>(), NGUITools.FindCameraForLayer(View.gameObject.layer));

			EventDelegate.Add(View.EnterDungeonButton.onClick, OnEnterDungeonClick);
			EventDelegate.Add(View.AddAttemptsButtonDungeonButton.onClick, OnAddAttemptsClick);

			View.CloseOverlaySignal.AddListener(OnOverlayClose);

			EnterDungeonFailedSignal.AddListener(RefreshDungeonData);
		}

		public override void OnRemove()
		{
			base.OnRemove();

            // Also removed here, so the manager singleton keeps no reference to this mediator even
            // if removal happens while it is still active.
            PersonalbossManager.Instance.OnChangedSignal.RemoveListener(OnBossUpdated);

			EventDelegate.Remove(View.EnterDungeonButton.onClick, OnEnterDungeonClick);
			EventDelegate.Remove(View.AddAttemptsButtonDungeonButton.onClick, OnAddAttemptsClick);

			View.CloseOverlaySignal.RemoveListener(OnOverlayClose);

			EnterDungeonFailedSignal.RemoveListener(RefreshDungeonData);
		}

		override protected void OnActivate()
		{
			base.OnActivate();

            PersonalbossManager.Instance.OnChangedSignal.AddListener(OnBossUpdated);
			// An immediate call brings the overlay in line with any manager change made while this
			// mediator was not listening.
			OnBossUpdated();

			View.RewardsTable.Reposition();
		}

		override protected void OnDeactivate()
		{
			base.OnDeactivate();

			PersonalbossManager.Instance.OnChangedSignal.RemoveListener(OnBossUpdated);
		}

		private void OnBossUpdated()
		{
			// Before the view has been populated, Model is null and nothing is done.
			if (View.Model != null)
			{
                // Reference comparison: a new Model from Activate means the shown battle belongs
                // to an outdated model.
                if (PersonalbossManager.Instance.Model != View.Model)
				{
					// Closing through the view's signal runs OnOverlayClose, so the hidden signal
					// fires as well as the hide.
					View.CloseOverlaySignal.Dispatch();
				}
				else
				{
					View.Populate(View.Model, View.Battle, View.WorldLocation);
				}
			}
		}

		private void OnOverlayClose()
		{
			WorldmapOnBossDetailsHiddenSignal.Dispatch();
			WorldMapPopupManager.HideOverlay<WorldmapPersonalbossDetailsView>();
		}

		private void OnEnterDungeonClick()
		{
		    // Only the first difficulty is used, so Battle.Difficulties must not be empty.
		    EnterDungeonSignal.Dispatch(new PersonalBossGameMode(View.Model.StaticDungeon, View.Battle.Difficulties[0].Id));
		}

		private void OnAddAttemptsClick()
		{
			AddDungeonAttemptsPopupView addBossAttemptsPopup =
				PopupManager.LoadPopup<AddDungeonAttemptsPopupView>(Popups.AddDungeonAttempts, false);
			// Passes the dungeon and its cooldown so the popup can work on the same attempts count
			// that the overlay shows.
			addBossAttemptsPopup.Populate(View.Model.StaticDungeon, View.Model.CooldownInfo, "ADD_PERSONAL_BOSS_ATTEMPTS_MSG");
		}

		private void RefreshDungeonData()
		{
			// After a failed entry, asks for personal boss info again so the shown data can be
			// brought up to date.
			GetPersonalBossInfoSignal.Dispatch();
		}
	}
}
