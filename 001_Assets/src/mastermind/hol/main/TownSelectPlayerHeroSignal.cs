/*
 * StrangeIoC signal whose dispatch passes an int, not a PlayerHero, to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.hero;

namespace mastermind.hol.main
{
	public class TownSelectPlayerHeroSignal : Signal<int>
	{
	}
}
