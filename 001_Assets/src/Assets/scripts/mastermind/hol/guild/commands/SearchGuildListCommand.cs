/*
 * Sends a guild join-list search for the injected term with no callback and without retaining, so
 * the command ends as soon as the request starts.
 */
using Assets.scripts.mastermind.hol.net;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.guild.commands
{
    internal class SearchGuildListCommand : Command
    {
        [Inject]
        public string SearchTerm { get; set; }

        public override void Execute()
        {
            new GuildSearchJoinListServerCommand(null, SearchTerm).StartRequest();
        }
    }
}
