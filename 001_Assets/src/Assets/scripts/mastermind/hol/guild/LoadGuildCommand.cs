/*
 * Loads the town scene through the world scene manager and then the guild scene through the
 * content scene manager. Once both have loaded, it shows the background gradient, hides world map
 * nodes, clears the bottom bar and pushes a back-button entry. Retain keeps the command alive
 * across the two asynchronous loads, and Release ends it only after the last step.
 */
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.main;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.guild
{
    public class LoadGuildCommand : Command
    {
        [Inject("ContentSceneManager")]
        public ISceneManager SceneManager { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public LoadGuildSignal LoadGuildSignal { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        [Inject("WorldSceneManager")]
        public ISceneManager WorldSceneManager { get; set; }

        [Inject]
        public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

        [Inject]
        public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }

        public override void Execute()
        {
            Retain();

            // The guild load starts only inside the town callback, so the guild scene always loads
            // after the town scene.
            WorldSceneManager.LoadLevel("town", delegate(UnityEngine.GameObject gameObjectTown)
            {
                SceneManager.LoadLevel("guild", delegate(UnityEngine.GameObject gameObject)
                {
                    BgGradientManager.SetVisible(true);

                    WorldMapToggleNodesSignal.Dispatch(false);

                    NavBottomBarStateSignal.Dispatch(NavBottomBarState.None);

                    // The back action re-dispatches LoadGuildSignal under the name
                    // "LoadGuildSignal".
                    BackButtonNavSignal.Dispatch(new BackButtonNav
                    {
                        Name = "LoadGuildSignal",
                        Action = () => { LoadGuildSignal.Dispatch(); }
                    });

                    // Released only here, at the end of the nested guild callback.
                    Release();
                });
            });
        }
    }
}
