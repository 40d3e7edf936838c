/*
 * StrangeIoC signal whose dispatch passes one PlayerPvpReport to every listener added to it.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.pvp;

namespace mastermind.hol.main
{
	public class ShowKohRevengeBattleListSignal : Signal<PlayerPvpReport>
	{
	}
}
