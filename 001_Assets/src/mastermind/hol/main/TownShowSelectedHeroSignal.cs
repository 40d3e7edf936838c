/*
 * StrangeIoC signal whose dispatch passes a single bool argument to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.hero;

namespace mastermind.hol.main
{
	public class TownShowSelectedHeroSignal : Signal<bool>
	{
	}
}
