/*
 * A StrangeIoC view that creates its context in Awake, passing itself in as the view.
 */
using mastermind.hol.worldmap_personalboss;
using strange.extensions.context.impl;

namespace mastermind.hol.worldmap_personalboss {
    public class WorldMapPersonalbossBootstrap : ContextView {
        public WorldMapPersonalbossBootstrap() {
        }

        /// <summary>
        /// Awake runs before this object's Start, so the context is assigned before Start runs.
        /// </summary>
        protected void Awake() {
            context = new WorldmapPersonalbossContext(this);
        }
    }
}
