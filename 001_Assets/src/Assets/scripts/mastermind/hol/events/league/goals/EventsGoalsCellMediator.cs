/*
 * Wires a goal cell's button to the shared details signal, so clicking a cell sends its goal to
 * any details listener and highlights the cell; the handler lives from OnRegister to OnRemove.
 */
using Assets.scripts.mastermind.hol.util;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.events.league.goals
{
    public class EventsGoalsCellMediator : Mediator
    {
        [Inject]
        public EventsGoalsCellView View { get; set; }

        [Inject]
        public EventsGoalsShowDetailsSignal EventsGoalsShowDetailsSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // A click both publishes the goal and moves the selection highlight to this cell.
            EventDelegate.Add(View.GoalButton.onClick, ShowGoalDetails);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.GoalButton.onClick, ShowGoalDetails);
        }

        private void ShowGoalDetails()
        {
            // MainEventGoal is set only by the cell's Populate, so a click before that sends null.
            EventsGoalsShowDetailsSignal.Dispatch(View.MainEventGoal);
            View.ShowAsSelected();
        }
    }
}
