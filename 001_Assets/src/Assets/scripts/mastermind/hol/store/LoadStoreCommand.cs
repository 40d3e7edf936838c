/*
 * Opens the store scene through the injected content scene manager, passing the signal parameters
 * along. Once the scene has loaded, it shows the background gradient and hides world map nodes and
 * the bottom bar. It also registers a back-button entry that re-dispatches LoadStoreSignal with
 * the same parameters.
 */
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.main;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.store
{
    public class LoadStoreCommand : Command
    {
		[Inject("ContentSceneManager")]
		public ISceneManager SceneManager { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public LoadStoreSignal LoadStoreSignal { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        [Inject]
        public LoadStoreSignalParams LoadStoreSignalParams { get; set; }

        [Inject]
        public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

        [Inject]
        public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive across the asynchronous load. The matching Release
            // runs only inside the load callback.
            Retain();

            SceneManager.LoadLevel("store", (gameObject) =>
            {
                BgGradientManager.SetVisible(true);
                WorldMapToggleNodesSignal.Dispatch(false);
                NavBottomBarStateSignal.Dispatch(NavBottomBarState.None);
                // Capturing LoadStoreSignalParams lets going back reopen the store with the
                // parameters it was first opened with.
                BackButtonNavSignal.Dispatch(new BackButtonNav() { Name = "LoadStoreSignal", Action = () => {LoadStoreSignal.Dispatch(LoadStoreSignalParams);} });

                Release();
            }, LoadStoreSignalParams);
        }
    }
}
