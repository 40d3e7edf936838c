using strange.extensions.command.impl;
using privevel.hol.common;
using privevel.hol.gamedata.models.base_models.animation;
using UnityEngine;

namespace Assets.scripts.privevel.hol.events.commands
{
    using privevel.hol.nav;
    using privevel.hol.nav.bottombar;
    using privevel.hol.nav.topbar;
    using privevel.hol.widgets;

    using Assets.scripts.privevel.hol.bg;
    using Assets.scripts.privevel.hol.common;
    using Assets.scripts.privevel.hol.nav;
    using Assets.scripts.privevel.hol.widgets;

    using global::privevel.hol.main;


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
            // Stays retained until the scene load callback runs Release.
            Retain();

            // The back entry is registered before loading; empty params mean back lands on the
            // plain event list.
            BackButtonNavSignal.Dispatch(new BackButtonNav()
            {
                Name = "LoadEventsSignal", 
                Action = () => { LoadEventsSignal.Dispatch(new LoadEventsSignalParams()); }
            });

            // Runs only when the scene is ready; top bar, bottom bar, background and world map
            // nodes are set for the events screen, then the throttled leaderboard refresh is
            // requested.
            SceneManager.LoadLevel("events", go =>
            {
                // called when "events" is loaded and ready for action
                NavTopBarStateSignal.Dispatch(NavTopBarState.Events);
                NavBottomBarStateSignal.Dispatch(NavBottomBarState.None);
                BgGradientManager.SetVisible(true);
                WorldMapToggleNodesSignal.Dispatch(false);
                GetLeaderboardInfoSignal.Dispatch();
                Release();
            }, LoadEventsSignalParams, false);

        }
    }
}
