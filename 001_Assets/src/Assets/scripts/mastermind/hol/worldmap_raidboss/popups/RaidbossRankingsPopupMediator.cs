/*
 * Keeps the rankings popup in sync with the raid boss manager's model. It shows the current model
 * as soon as it registers, and it asks for fresh raid boss info each time it is activated. Later
 * changes arrive through the manager's change signal, which re-populates the view. The listener is
 * added in OnRegister and removed in OnRemove.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.popups
{
    internal class RaidbossRankingsPopupMediator : Mediator
    {
        [Inject]
        public RaidbossRankingsPopupView View { get; set; }

        [Inject]
        public GetRaidBossInfoSignal GetRaidBossInfoSignal { get; set; }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Requests fresh raid boss info; the result reaches the view through
            // OnRaidbossUpdated.
            GetRaidBossInfoSignal.Dispatch();
        }

        public override void OnRegister()
        {
            base.OnRegister();
            RaidBossManager.Instance.OnChangedSignal.AddListener(OnRaidbossUpdated);
            // Populates right away, so the popup shows the data already held before any new info
            // arrives.
            OnRaidbossUpdated();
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
