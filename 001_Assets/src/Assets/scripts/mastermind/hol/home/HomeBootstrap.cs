/*
 * Unity component that creates a HomeContext for itself when Unity calls Awake.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.home
{
    class HomeBootstrap : ContextView
    {
        public HomeBootstrap() : base()
        {
        }
        void Awake()
        {
            // Passes this view so the new context is bound to it.
            context = new HomeContext(this);
        }
    }
}
