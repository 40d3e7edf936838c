/*
 * Navigates to the home screen. It loads the town world scene, signals that the town home view is
 * selected, then loads the home content scene. Once that scene has loaded, it sets both navigation
 * bars to home, hides the background gradient and dispatches two back-button entries. The command
 * is retained until the innermost callback releases it.
 */
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.main;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.home
{
    public class LoadHomeCommand : Command
    {
        [Inject("ContentSceneManager")] public ISceneManager ContentSceneManager { get; set; }
        [Inject] public NavTopBarStateSignal NavTopBarStateSignal { get; set; }
        [Inject] public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }
        [Inject] public BackButtonNavSignal BackButtonNavSignal { get; set; }
        [Inject] public LoadHomeSignal LoadHomeSignal { get; set; }
        [Inject] public IBgGradientManager BgGradientManager { get; set; }
        [Inject("WorldSceneManager")] public ISceneManager WorldSceneManager { get; set; }
        [Inject] public TownHomeViewSelectedSignal TownHomeViewSelectedSignal { get; set; }

        public override void Execute()
        {
            Retain();
            WorldSceneManager.LoadLevel("town", gameObjectTown =>
            {
                // Unlike the heroes load, the town view selection is signalled only after the town
                // scene has finished loading.
                TownHomeViewSelectedSignal.Dispatch();
                ContentSceneManager.LoadLevel("home", gameObject =>
                {
	                NavTopBarStateSignal.Dispatch(NavTopBarState.Home);
	                NavBottomBarStateSignal.Dispatch(NavBottomBarState.Home);
                    BgGradientManager.SetVisible(false);
                    // An entry with no name or action is dispatched before the named home entry,
                    // and the two are sent in this order.
                    BackButtonNavSignal.Dispatch(new BackButtonNav());
                    BackButtonNavSignal.Dispatch(new BackButtonNav
                    {
                        Name = "LoadHomeSignal",
                        Action = () =>
                        {
                            // Going back dispatches LoadHomeSignal with no parameters.
                            LoadHomeSignal.Dispatch();
                        }
                    });
                    // Ends the retention started at the top of Execute, after both scene loads
                    // have called back.
                    Release();
                }, null, false);
            }, null, false);
        }
    }
}
