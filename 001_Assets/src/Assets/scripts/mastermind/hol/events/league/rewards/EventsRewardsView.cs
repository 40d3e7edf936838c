/*
 * Switches between the final rewards panel and the ongoing rewards panel, depending on whether the
 * event has ended. Exactly one panel is active, and only that one is populated.
 */
using Assets.scripts.mastermind.hol.events.league.rewards.final;
using Assets.scripts.mastermind.hol.events.league.rewards.ongoing;
using mastermind.hol.gamedata.models.leaderboard.view;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.league.rewards
{
    public class EventsRewardsView : MonoBehaviour
    {
        [SerializeField]
        public EventsRewardsOngoingView OngoingView;
        [SerializeField]
        public EventsRewardsFinalView FinalView;

        public void Populate(IMainEventDisplayModel mainEvent)
        {
            // Any state other than Ended, Locked included, shows the ongoing list of all reward
            // tiers.
            var showEnded = mainEvent.State == MainEventState.Ended;
            FinalView.gameObject.SetActive(showEnded);
            OngoingView.gameObject.SetActive(!showEnded);

            if (showEnded)
            {
                FinalView.Populate(mainEvent);
            }
            else
            {
                OngoingView.Populate(mainEvent);
            }
        }
    }
}
