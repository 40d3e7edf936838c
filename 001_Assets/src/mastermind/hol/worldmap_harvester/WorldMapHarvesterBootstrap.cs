/*
 * Creates the world map harvester's context from this Unity context view when the object wakes.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace mastermind.hol.worldmap_harvester
{
    public class WorldMapHarvesterBootstrap : ContextView
    {
        public WorldMapHarvesterBootstrap()
        {
        }

        protected void Awake()
        {
            // Built in Awake, so the context exists before this object's Start runs.
            context = new WorldMapHarvesterContext(this);
        }
    }
}
