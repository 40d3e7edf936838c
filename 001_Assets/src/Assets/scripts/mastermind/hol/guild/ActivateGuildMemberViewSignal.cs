/*
 * Parameterless signal that GuildMediator fires on entering the member state.
 */
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.guild
{
    public class ActivateGuildMemberViewSignal : Signal { }
}
