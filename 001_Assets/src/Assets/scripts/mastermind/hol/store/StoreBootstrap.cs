using strange.extensions.context.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.store
{
    internal class StoreBootstrap : ContextView
    {
        public StoreBootstrap()
        {
        }

        /// <summary>
        /// Awake runs before any Start, so bindings exist by then.
        /// </summary>
        private void Awake()
        {
            // Create the context for all of our game service's injectabled classes
            context = new StoreContext(this);
        }
    }
}
