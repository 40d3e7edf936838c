/*
 * Handles the league view's Show Me button by deep-linking to the first playable goal of the event
 * being shown.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.league
{
    public class EventsLeagueMediator : Mediator
    {
        [Inject]
        public EventsLeagueView View { get; set; }

        [Inject]
        public DeepLinkGoalSignal DeepLinkGoalSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // The click delegate added here is removed in OnRemove, so a removed mediator is not
            // invoked.
            EventDelegate.Add(View.ShowMeButton.onClick, OnShowMeShowMe);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            EventDelegate.Remove(View.ShowMeButton.onClick, OnShowMeShowMe);
        }

        private void OnShowMeShowMe()
        {
            // Goals are scanned in list order and only the first playable one is sent; if no goal
            // is playable, nothing happens.
            foreach (var mainEventGoal in View.MainEventModel.Goals)
            {
                if (mainEventGoal.IsPlayable())
                {
                    DeepLinkGoalSignal.Dispatch(mainEventGoal.StaticGoal);
                    break;
                }
            }
        }
    }
}
