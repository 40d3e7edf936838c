/*
 * Keeps the rewards popup in sync with the raid boss manager's model. On activation it requests
 * fresh raid boss info and at once shows the model already held. The change-signal listener, added
 * in OnRegister and removed in OnRemove, re-populates the view when new data arrives.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.hol.gamedata.models;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

// ReSharper disable InconsistentNaming

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.popups
{
    internal class RaidbossRewardsPopupMediator : Mediator
    {
        [Inject]
        public RaidbossRewardsPopupView View { get; set; }

        [Inject]
        public GetRaidBossInfoSignal GetRaidBossInfoSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        protected override void OnActivate()
        {
            base.OnActivate();
            GetRaidBossInfoSignal.Dispatch();
            // Populates right after the request is dispatched, so the rows shown first come from
            // the model already held.
            View.Populate(RaidBossManager.Instance.Model);
        }

        public override void OnRegister()
        {
            base.OnRegister();
            RaidBossManager.Instance.OnChangedSignal.AddListener(OnRaidbossUpdated);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            RaidBossManager.Instance.OnChangedSignal.RemoveListener(OnRaidbossUpdated);
        }

        private void OnRaidbossUpdated()
        {
            View.Populate(RaidBossManager.Instance.Model);
        }
    }
}
