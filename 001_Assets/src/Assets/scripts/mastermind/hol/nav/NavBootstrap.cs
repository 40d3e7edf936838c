using UnityEngine;
using strange.extensions.context.impl;

namespace Assets.scripts.mastermind.hol.nav
{

    /// <summary>
    /// An implementation of ContextView that just bootstraps and runs the NavContext
    /// </summary>
    public class NavBootstrap : ContextView
    {
        /// <summary>
        /// Unity calls Awake before any Start, so wiring exists first.
        /// </summary>
        void Awake()
        {
            context = new NavContext(this);

        }
    }
}
