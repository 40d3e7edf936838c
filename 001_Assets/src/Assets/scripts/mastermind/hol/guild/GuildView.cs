/*
 * Root guild view holding the join and member subviews, which GuildMediator shows one at a time by
 * guild state.
 */
using Assets.scripts.mastermind.hol.guild.join;
using Assets.scripts.mastermind.hol.guild.member;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild
{
    public class GuildView : View
    {
        [SerializeField] public GuildJoinView GuildJoinView;
        [SerializeField] public GuildMemberView GuildMemberView;
    }
}
