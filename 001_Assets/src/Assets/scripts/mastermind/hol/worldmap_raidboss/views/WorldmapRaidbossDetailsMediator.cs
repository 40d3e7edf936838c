/*
 * Connects the raid boss details overlay to the world map and to the raid boss manager. On
 * register it gives the view the world map camera and the UI camera for its layer. It then listens
 * for manager changes, the enter-dungeon button, the overlay's close signal and failed dungeon
 * entries. Each manager change either redraws the view from its stored model, battle and location,
 * or closes the overlay when the manager now holds a different model. Entering sends a raid boss
 * game mode built from the selected difficulty, and a failed entry asks for fresh raid boss info.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.views
{
    class WorldmapRaidbossDetailsMediator : Mediator
    {
        [Inject]
        public WorldmapRaidbossDetailsView View { get; set; }

        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager WorldMapPopupManager { get; set; }

        [Inject(WorldMapContext.WorldMapElement.WorldMapCameraView)]
        public WorldMapCameraView WorldMapCameraView { get; set; }

        [Inject]
        public EnterDungeonSignal EnterDungeonSignal { get; set; }

        [Inject]
        public EnterDungeonFailedSignal EnterDungeonFailedSignal { get; set; }

        [Inject]
        public GetRaidBossInfoSignal GetRaidBossInfoSignal { get; set; }

        [Inject]
        public WorldmapOnBossDetailsHiddenSignal WorldmapOnBossDetailsHiddenSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.Initalize(
                WorldMapCameraView.GetComponent<Camera>(),
                NGUITools.FindCameraForLayer(View.gameObject.layer)
            );
            RaidBossManager.Instance.OnChangedSignal.AddListener(OnRaidbossUpdated);
            EventDelegate.Add(View.EnterDungeonButton.onClick, OnEnterDungeonClick);
            View.CloseOverlaySignal.AddListener(OnOverlayClose);
            EnterDungeonFailedSignal.AddListener(RefreshDungeonData);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            RaidBossManager.Instance.OnChangedSignal.RemoveListener(OnRaidbossUpdated);
            EventDelegate.Remove(View.EnterDungeonButton.onClick, OnEnterDungeonClick);
            View.CloseOverlaySignal.RemoveListener(OnOverlayClose);
            EnterDungeonFailedSignal.RemoveListener(RefreshDungeonData);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Changes made while deactivated are not heard, so the direct call right after
            // subscribing brings the view up to date with the manager's current state.
            RaidBossManager.Instance.OnChangedSignal.AddListener(OnRaidbossUpdated);
            OnRaidbossUpdated();

            // Lays the reward entries out again once the overlay is active.
            View.RewardsTable.Reposition();
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            RaidBossManager.Instance.OnChangedSignal.RemoveListener(OnRaidbossUpdated);
        }

        private void OnRaidbossUpdated()
        {
            // Model is null until the view's Populate has run, and then there is nothing to
            // redraw.
            if (View.Model != null)
            {
                // This is a reference comparison. If the manager's model was replaced, the data
                // shown is stale, so the overlay closes through OnOverlayClose, which listens to
                // this signal.
                if (RaidBossManager.Instance.Model != View.Model)
                {
                    View.CloseOverlaySignal.Dispatch();
                    return;
                }
                // Repopulating with the view's own values clamps the difficulty index again and
                // redraws every section.
                View.Populate(View.Model, View.Battle, View.WorldLocation);
            }
        }

        private void OnOverlayClose()
        {
            // The hidden signal goes out before the overlay is hidden, so node mediators clear
            // their selected state.
            WorldmapOnBossDetailsHiddenSignal.Dispatch();
            WorldMapPopupManager.HideOverlay<WorldmapRaidbossDetailsView>();
        }

        private void OnEnterDungeonClick()
        {
            // With no difficulties on the battle, SelectedDifficulty returns a new
            // StaticRaidBossDifficulty, and its Id is used.
            EnterDungeonSignal.Dispatch(
                new battle.gamemodes.RaidBossGameMode(View.Model.StaticDungeon, View.SelectedDifficulty.Id)
            );
        }

        private void RefreshDungeonData()
        {
            // Re-requests raid boss info after a failed entry.
            GetRaidBossInfoSignal.Dispatch();
        }
    }
}
