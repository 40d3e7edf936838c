/*
 * Parameterless signal that GuildMediator fires on leaving the join state, including when the
 * mediator deactivates.
 */
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.guild
{
    public class DeactivateGuildJoinViewSignal : Signal { }
}
