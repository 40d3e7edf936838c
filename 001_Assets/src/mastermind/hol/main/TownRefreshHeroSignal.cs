/*
 * StrangeIoC signal whose dispatch passes one PlayerHero to every listener added to it.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.hero;

namespace mastermind.hol.main
{
	public class TownRefreshHeroSignal : Signal<PlayerHero>
	{
	}
}
