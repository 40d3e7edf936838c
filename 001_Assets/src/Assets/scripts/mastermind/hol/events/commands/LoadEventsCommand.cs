/*
 * Loads the events scene and, once it is ready, sets up the surrounding screen. The top bar
 * switches to its events state, the bottom bar is hidden, the background gradient is shown, world
 * map nodes are turned off and a leaderboard refresh is requested. The injected
 * LoadEventsSignalParams are passed into the scene load.
 */
using strange.extensions.command.impl;
using mastermind.hol.common;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.commands
{
    using mastermind.hol.nav;
    using mastermind.hol.nav.bottombar;
    using mastermind.hol.nav.topbar;
    using mastermind.hol.widgets;

    using Assets.scripts.mastermind.hol.bg;
    using Assets.scripts.mastermind.hol.common;
    using Assets.scripts.mastermind.hol.nav;
    using Assets.scripts.mastermind.hol.widgets;

    using global::mastermind.hol.main;


    public class LoadEventsCommand : Command
    {
        [Inject("ContentSceneManager")]
        public ISceneManager SceneManager { get; set; }

        [Inject]
        public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

        [Inject]
        public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public LoadEventsSignal LoadEventsSignal { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        [Inject]
        public LoadEventsSignalParams LoadEventsSignalParams { get; set; }
        
        [Inject]
        public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

        [Inject]
        public GetLeaderboardInfoSignal GetLeaderboardInfoSignal {get; set; }


        public override void Execute()
        {
            // The command is retained because the scene load completes asynchronously; the load
            // callback releases it once setup is done.
            Retain();

            // The back action reopens the events screen with new, empty parameters, so no
            // particular event is preselected.
            BackButtonNavSignal.Dispatch(new BackButtonNav()
            {
                Name = "LoadEventsSignal", 
                Action = () => { LoadEventsSignal.Dispatch(new LoadEventsSignalParams()); }
            });

            SceneManager.LoadLevel("events", go =>
            {
                // called when "events" is loaded and ready for action
                NavTopBarStateSignal.Dispatch(NavTopBarState.Events);
                NavBottomBarStateSignal.Dispatch(NavBottomBarState.None);
                BgGradientManager.SetVisible(true);
                WorldMapToggleNodesSignal.Dispatch(false);
                GetLeaderboardInfoSignal.Dispatch();
                // Release is the last step, so the command stays alive until every setup signal
                // has been dispatched.
                Release();
            }, LoadEventsSignalParams, false);

        }
    }
}
