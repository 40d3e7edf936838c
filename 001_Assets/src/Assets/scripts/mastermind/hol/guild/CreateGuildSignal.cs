/*
 * Signal carrying CreateGuildParams; GuildContext binds it to CreateGuildCommand, which receives
 * the payload by injection.
 */
using Assets.scripts.mastermind.hol.net;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.guild
{
    public class CreateGuildSignal : Signal<CreateGuildParams> {}
}
