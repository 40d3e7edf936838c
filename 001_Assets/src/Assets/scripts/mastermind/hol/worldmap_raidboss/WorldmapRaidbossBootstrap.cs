/*
 * Unity component that creates the worldmap raidboss StrangeIoC context, passing itself as the
 * context's view, on Awake.
 */
using UnityEngine;
using strange.extensions.context.impl;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss {
    public class WorldmapRaidbossBootstrap : ContextView {

        public WorldmapRaidbossBootstrap() : base() {
        }

        protected void Awake() {
            // Awake runs before Start, so the context is created before other components' Start
            // methods run.
            context = new WorldmapRaidbossContext (this);
        } 
    }
}
