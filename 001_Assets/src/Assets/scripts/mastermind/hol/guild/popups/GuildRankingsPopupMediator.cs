/*
 * Mediator that only receives the rankings popup view by injection and registers no handlers.
 */
using strange.extensions.mediation.impl;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.util;
using Assets.scripts.mastermind.hol.net;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    internal class GuildRankingsPopupMediator: Mediator
    {

        [Inject]
        public GuildRankingsPopupView View { get; set; }
    }
}
