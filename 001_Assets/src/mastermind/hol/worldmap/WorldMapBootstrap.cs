using UnityEngine;

using strange.extensions.context.impl;

namespace mastermind.hol.worldmap
{
    public class WorldMapBootstrap : ContextView
    {
        public WorldMapBootstrap()
        {
        }

        /* Awake is called when the script instance is being loaded. */
        protected void Awake()
        {
            // Built in Awake so the context exists before any Start runs.
            context = new WorldMapNormalContext (this);
        }
    }
}
