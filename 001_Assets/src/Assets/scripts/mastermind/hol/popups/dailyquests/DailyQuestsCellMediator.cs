/*
 * Mediator for one daily-quest row. It wires the view's Claim and View buttons on register and
 * unhooks them on removal. Claim dispatches the reward claim for the row's static goal. View
 * closes the daily quests popup and then deep-links to that goal.
 */
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.events;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.popups.dailyquests
{
    public class DailyQuestsCellMediator : Mediator
    {
        [Inject]
        public DailyQuestsCellView View { get; set; }

        [Inject]
        public ClaimGoalRewardSignal ClaimGoalRewardSignal { get; set; }

        [Inject]
        public DeepLinkGoalSignal DeepLinkGoalSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister ()
        {
            base.OnRegister ();

            // Only one of these buttons is active at a time, as chosen by
            // DailyQuestsCellView.PopulateGoal.
            EventDelegate.Add (View.ClaimButton.onClick, OnClaimTapped);
            EventDelegate.Add (View.ViewButton.onClick, OnViewTapped);
        }

        public override void OnRemove ()
        {
            EventDelegate.Remove (View.ClaimButton.onClick, OnClaimTapped);
            EventDelegate.Remove (View.ViewButton.onClick, OnViewTapped);

            base.OnRemove ();
        }

        void OnClaimTapped ()
        {
            // View.PlayerGoal is set by PopulateGoal, so the cell must be populated before a tap.
            ClaimGoalRewardSignal.Dispatch(View.PlayerGoal.StaticGoal);
        }

        void OnViewTapped ()
        {
            PopupManager.DismissPopup<DailyQuestsPopupView>();
            DeepLinkGoalSignal.Dispatch(View.PlayerGoal.StaticGoal);
        }
    }
}
