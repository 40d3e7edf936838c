/*
 * Parameterless signal bound to the throttled personal-boss info request.
 */
namespace mastermind.hol.worldmap_personalboss
{
    using strange.extensions.signal.impl;
    public class GetPersonalBossInfoSignal : Signal
    {
    }
}
