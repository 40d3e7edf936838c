/*
 * Unity component that, when Awake runs, creates an EventsContext bound to itself and stores it as
 * this view's context.
 */
using Assets.scripts.mastermind.hol.events;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events
{
    class EventsBootstrap : strange.extensions.context.impl.ContextView
    {
        public EventsBootstrap()
        {
        }

        void Awake()
        {
            this.context = new EventsContext(this);
        }
    }
}
