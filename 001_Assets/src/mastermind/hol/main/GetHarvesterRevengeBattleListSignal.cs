/*
 * StrangeIoC signal whose dispatch passes one PlayerPvpReport to every listener added to it.
 */
using UnityEngine;
using mastermind.hol.gamedata.models.pvp;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class GetHarvesterRevengeBattleListSignal : Signal<PlayerPvpReport>
	{
	}
}
