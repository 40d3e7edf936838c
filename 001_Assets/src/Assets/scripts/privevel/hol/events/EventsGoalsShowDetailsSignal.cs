using privevel.hol.gamedata.models.goal;
using privevel.hol.gamedata.models.leaderboard;
using privevel.hol.gamedata.models.leaderboard.view;
using privevel.hol.main;
using strange.extensions.signal.impl;

namespace Assets.scripts.privevel.hol.events
{
    public class LoadEventSignal : Signal<IMainEventDisplayModel>
    {

    }

    /// <summary>
    /// Carries the goal whose details panel should be shown.
    /// </summary>
    public class EventsGoalsShowDetailsSignal : Signal<IMainEventGoal> { }

    public class ClaimGoalRewardSignal : Signal<IStaticGoal> { } 

    /// <summary>
    /// Carries the event being claimed and the reward; only the event is injected into
    /// EventsClaimLeaderboardRewards.
    /// </summary>
    public class EventsLeaderboardClaimRewardSignal : Signal<IMainEventDisplayModel, IMainEventReward> { }

    /// <summary>
    /// Has no payload; listeners rebuild their lists from MainEventManager.
    /// </summary>
    public class EventsMainEventStateChangedSignal : Signal
    {

    }
    /// <summary>
    /// A null leaderboard shows the main list without scrolling.
    /// </summary>
    public class EventsShowMainViewSignal : Signal<IStaticLeaderboard>
    {
        
    }
}
