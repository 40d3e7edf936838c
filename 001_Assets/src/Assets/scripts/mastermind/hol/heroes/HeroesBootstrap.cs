/*
 * Builds a HeroesContext around this view when Unity wakes the component.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.hol.heroes
{
    class HeroesBootstrap : strange.extensions.context.impl.ContextView
    {
        void Awake()
        {
            context = new HeroesContext(this);
        }
    }
}
