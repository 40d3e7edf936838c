/*
 * Connects the PvP fight view to the app. Find match sends a new PvP game mode through
 * EnterDungeonSignal, and reward taps open the item popup. Listeners are attached before
 * View.Populate on activation and removed before base deactivation.
 */
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.fight.view
{
    public class FightMultiplayerMediator : Mediator
    {
        [Inject]
        public FightMultiplayerView View { get; set; }

        [Inject]
        public EnterDungeonSignal EnterDungeonSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        protected override void OnActivate()
        {
            base.OnActivate();
            View.FindMatchTapped.AddListener(OnFindMatch);
            View.OnItemRewardTapped.AddListener(OnItemRewardTapped);
            // Populate runs after the listeners are attached, so taps raised from then on are
            // handled.
            View.Populate();
        }

        protected override void OnDeactivate()
        {
            View.FindMatchTapped.RemoveListener(OnFindMatch);
            View.OnItemRewardTapped.RemoveListener(OnItemRewardTapped);
            base.OnDeactivate();
        }

        private void OnItemRewardTapped(global::mastermind.hol.gamedata.models.item.IStaticItem staticItem)
        {
            PopupManager.LoadItemPopup(staticItem);
        }

        private void OnFindMatch()
        {
            // Each tap creates a new PvpGameMode.
            EnterDungeonSignal.Dispatch(new PvpGameMode());
        }
    }
}
