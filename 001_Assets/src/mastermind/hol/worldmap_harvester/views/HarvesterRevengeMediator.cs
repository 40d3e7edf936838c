/*
 * Mediator for the revenge popup; it only receives its view through injection and adds no
 * behavior.
 */
using strange.extensions.mediation.impl;

namespace mastermind.hol.worldmap_harvester.views
{
    public class HarvesterRevengeMediator : Mediator
    {
        [Inject]
        public HarvesterRevengeView View { get; set; }

    }
}
