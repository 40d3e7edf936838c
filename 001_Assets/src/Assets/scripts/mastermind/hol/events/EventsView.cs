/*
 * Holds the two child views of the events screen, the event list and the single-event league view,
 * which the mediator and commands toggle between.
 */
using Assets.scripts.mastermind.hol.events.league;
using Assets.scripts.mastermind.hol.events.main;
using strange.extensions.mediation.impl;
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace Assets.scripts.mastermind.hol.events
{
    public class EventsView : View
    {
        [SerializeField] public EventsMainView MainView;
        [SerializeField] public EventsLeagueView LeagueView;
    }
}
