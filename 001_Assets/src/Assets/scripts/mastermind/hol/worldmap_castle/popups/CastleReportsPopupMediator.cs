/*
 * Mediator for the reports popup that only receives the injected view and adds no handlers.
 */
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    class CastleReportsPopupMediator : Mediator
    {
        [Inject]
        public CastleReportsPopupView View { get; set; }
    }
}
