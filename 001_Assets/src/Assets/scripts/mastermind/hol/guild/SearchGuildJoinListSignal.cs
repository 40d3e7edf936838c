using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.guild
{
    /// <summary>
    /// Carries the search term for a guild join-list search.
    /// </summary>
    public class SearchGuildJoinListSignal : Signal<string> { }
}
