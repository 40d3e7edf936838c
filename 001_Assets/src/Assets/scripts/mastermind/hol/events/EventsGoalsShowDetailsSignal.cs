/*
 * Declares the signals of the events screen; each generic argument is a payload type that is
 * handed to listeners and to any bound command.
 */
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.main;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.events
{
    public class LoadEventSignal : Signal<IMainEventDisplayModel>
    {

    }

    public class EventsGoalsShowDetailsSignal : Signal<IMainEventGoal> { }

    public class ClaimGoalRewardSignal : Signal<IStaticGoal> { } 

    /// <summary>
    /// Carries both the event and the reward, though the bound command injects only the event.
    /// </summary>
    public class EventsLeaderboardClaimRewardSignal : Signal<IMainEventDisplayModel, IMainEventReward> { }

    public class EventsMainEventStateChangedSignal : Signal
    {

    }
    public class EventsShowMainViewSignal : Signal<IStaticLeaderboard>
    {
        
    }
}
