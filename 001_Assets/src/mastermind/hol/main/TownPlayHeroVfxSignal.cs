/*
 * StrangeIoC signal whose dispatch passes a PlayerHero and an int to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.hero;

namespace mastermind.hol.main
{
	public class TownPlayHeroVfxSignal : Signal<PlayerHero, int>
	{
	}
}
