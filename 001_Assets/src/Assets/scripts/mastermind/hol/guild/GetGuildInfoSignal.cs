/*
 * Parameterless signal bound to GetGuildInfoCommand, which throttles and then sends a guild info
 * or join-list request.
 */
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.guild
{
    public class GetGuildInfoSignal : Signal { }
}
