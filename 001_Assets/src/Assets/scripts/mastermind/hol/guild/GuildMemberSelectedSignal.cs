using mastermind.hol.gamedata.models.guild;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.guild
{
    /// <summary>
    /// Raised when a member of the guild is picked.
    /// </summary>
    public class GuildMemberSelectedSignal : Signal<GuildMember> { }
}
