/*
 * Mediates one raid boss map node. A tap sends the node's model, battle and location in a
 * load-details request. When details are shown for a battle, each node compares it by reference
 * with its own battle, so only the matching node stays selected. When details are hidden, every
 * node deselects. Listeners are removed before base.OnRemove, the reverse of registration.
 */
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.util;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.views
{
    class WorldmapRaidbossNodeMediator : Mediator
    {
        [Inject]
        public WorldmapRaidbossNodeView View { get; set; }

        [Inject]
        public WorldMapLoadBossDetailsSignal WorldMapLoadBossDetailsSignal { get; set; }

        [Inject]
        public WorldMapOnBossDetailsShownSignal WorldMapOnBossDetailsShownSignal { get; set; }

        [Inject]
        public WorldmapOnBossDetailsHiddenSignal WorldmapOnBossDetailsHiddenSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.Button.onClick, OnNodeTapped);
            WorldMapOnBossDetailsShownSignal.AddListener(OnDetailsShown);
            WorldmapOnBossDetailsHiddenSignal.AddListener(OnDetailsHidden);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.Button.onClick, OnNodeTapped);
            WorldMapOnBossDetailsShownSignal.RemoveListener(OnDetailsShown);
            WorldmapOnBossDetailsHiddenSignal.RemoveListener(OnDetailsHidden);
            base.OnRemove();
        }

        private void OnNodeTapped()
        {
            WorldMapLoadBossDetailsSignal.Dispatch(View.Model, View.Battle, View.WorldLocation);
        }

        private void OnDetailsShown(models.IBossBattleDisplayModel battle)
        {
            View.Selected = battle == View.Battle;
        }

        private void OnDetailsHidden()
        {
            View.Selected = false;
        }
    }
}
