/*
 * Wires the events screen into the StrangeIoC context. Each events view is paired with the
 * mediator that drives it, and four signals are bound as singletons so every injection point
 * shares one instance. Three signals are routed to commands: StartSignal runs
 * EventsStartupCommand, LoadEventSignal runs LoadEventCommand, and the leaderboard-claim signal
 * runs EventsClaimLeaderboardRewards.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.events.commands;
using Assets.scripts.mastermind.hol.events.league;
using Assets.scripts.mastermind.hol.events.league.goals;
using Assets.scripts.mastermind.hol.events.league.ranking;
using Assets.scripts.mastermind.hol.events.league.rewards.final;
using Assets.scripts.mastermind.hol.events.main;
using mastermind.hol.common;
using mastermind.hol.main;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events
{
    internal class EventsContext : ContentContext
    {
        public EventsContext(MonoBehaviour contextView) : base(contextView)
        {
        }

        protected override void mapBindings()
        {
            // Base bindings go first so that the shared content bindings exist before the
            // events-specific ones are added.
            base.mapBindings();

            // MEDIATION BINDINGS
            mediationBinder.Bind<EventsView>().To<EventsMediator>();
            mediationBinder.Bind<EventsMainCellView>().To<EventsMainCellMediator>();
            mediationBinder.Bind<EventsLeagueView>().To<EventsLeagueMediator>();
            mediationBinder.Bind<EventsRankingCellView>().To<EventsRankingCellMediator>();
            mediationBinder.Bind<EventsGoalsDetailsView>().To<EventsGoalsDetailsMediator>();
            mediationBinder.Bind<EventsGoalsCellView>().To<EventsGoalsCellMediator>();
            mediationBinder.Bind<EventsOwnRankView>().To<EventsOwnRankMediator>();
            mediationBinder.Bind<EventsRewardsFinalView>().To<EventsRewardsFinalMediator>();

            injectionBinder.Bind<EventsGoalsShowDetailsSignal>().ToSingleton();
            injectionBinder.Bind<EventsLeaderboardClaimRewardSignal>().ToSingleton();
            injectionBinder.Bind<EventsMainEventStateChangedSignal>().ToSingleton();
            injectionBinder.Bind<EventsShowMainViewSignal>().ToSingleton();

            // COMMAND BINDINGS
            commandBinder.Bind<StartSignal>().To<EventsStartupCommand>();
            // A command bound to a signal receives the signal's payload values as injected
            // properties by type, which is how LoadEventCommand gets its display model.
            commandBinder.Bind<LoadEventSignal>().To<LoadEventCommand>();
            commandBinder.Bind<EventsLeaderboardClaimRewardSignal>().To<EventsClaimLeaderboardRewards>();

        }
    }
}
