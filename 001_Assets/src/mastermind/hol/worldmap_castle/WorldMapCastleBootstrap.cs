/*
 * Unity view that builds a WorldMapCastleContext around itself when Unity calls Awake.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace mastermind.hol.worldmap_castle
{
    public class WorldMapCastleBootstrap : ContextView
    {
        public WorldMapCastleBootstrap()
        {
        }

        /// <summary>
        /// Running in Awake creates the context before any Start method in the scene runs.
        /// </summary>
        protected void Awake()
        {
            context = new WorldMapCastleContext(this);
        }
    }
}
