/*
 * Loads the "worldmap" level through the scene manager bound under the name "WorldSceneManager",
 * handing it the injected load parameters.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav.topbar;
using mastermind.hol.main;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap
{
    public class LoadWorldMapCommand : Command
    {
        [Inject("WorldSceneManager")]
        public ISceneManager WorldSceneManager { get; set; }


        [Inject]
        public LoadWorldMapSignalParams LoadWorldMapSignalParams { get; set; }

        [Inject]
        public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

        [Inject]
        public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }

        public override void Execute()
        {
            // Retain keeps the command from finishing while the level loads. The completion
            // callback calls Release, so if that callback never ran, the command would never be
            // released.
            Retain();

            WorldSceneManager.LoadLevel("worldmap", delegate(GameObject gameObject)
            {
                Release();
            }, LoadWorldMapSignalParams);
        }
    }
}
