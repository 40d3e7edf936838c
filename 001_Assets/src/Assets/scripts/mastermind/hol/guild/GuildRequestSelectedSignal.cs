using mastermind.hol.gamedata.models.guild;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.guild
{
    /// <summary>
    /// Raised when a pending join requester is picked.
    /// </summary>
    public class GuildRequestSelectedSignal : Signal<GuildJoinRequester> { }
}
