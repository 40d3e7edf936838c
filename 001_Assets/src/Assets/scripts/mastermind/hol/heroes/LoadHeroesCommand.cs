/*
 * Navigates to the heroes screen. It hides the background gradient, loads the town world scene,
 * and inside that callback loads the heroes content scene. Once that has loaded, it sets the
 * navigation bars, light and world map for the heroes view. The command is retained across both
 * asynchronous loads and released only in the innermost callback.
 */
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.main;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.heroes
{
    public class LoadHeroesCommand : Command
    {
        [Inject("ContentSceneManager")] public ISceneManager ContentSceneManager { get; set; }
        [Inject("WorldSceneManager")] public ISceneManager WorldSceneManager { get; set; }
        [Inject] public BackButtonNavSignal BackButtonNavSignal { get; set; }
        [Inject] public LoadHeroesSignal LoadHeroesSignal { get; set; }
        [Inject] public LoadHeroesSignalParams LoadHeroesSignalParams { get; set; }
        [Inject] public TownHeroesViewSelectedSignal TownHeroesViewSelectedSignal { get; set; }
        [Inject] public IBgGradientManager BgGradientManager { get; set; }
        [Inject] public NavTopBarStateSignal NavTopBarStateSignal { get; set; }
        [Inject] public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }
        [Inject] public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

        public override void Execute()
        {
            // Keeps the command alive past Execute. The matching Release is in the heroes scene
            // callback, so the command finishes only after both loads have called back.
            Retain();
            BgGradientManager.SetVisible(false);
            TownHeroesViewSelectedSignal.Dispatch();
            WorldSceneManager.LoadLevel("town", townGameObject =>
            {
                // Registers a back-button entry that, when triggered, dispatches LoadHeroesSignal
                // with new empty params rather than the params this command received.
                BackButtonNavSignal.Dispatch(new BackButtonNav
                {
                    Name = "LoadHeroesSignal",
                    Action = () =>
                    {
                        LoadHeroesSignal.Dispatch(new LoadHeroesSignalParams());
                    }
                });
                // The injected LoadHeroesSignalParams are passed along with the heroes content
                // scene load.
                ContentSceneManager.LoadLevel("heroes", heroesGameObject =>
                {
                    RenderSettings.ambientLight = new Color(1f, 1f, 1f);
                    NavTopBarStateSignal.Dispatch(NavTopBarState.Heroes);
                    NavBottomBarStateSignal.Dispatch(NavBottomBarState.None);
                    WorldMapToggleNodesSignal.Dispatch(false);
                    // Ends the retention started at the top of Execute.
                    Release();
                }, LoadHeroesSignalParams, false);
            }, null, false);
        }
    }
}
