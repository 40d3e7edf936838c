/*
 * StrangeIoC signal carrying a list of PlayerHero and a parameterless Action callback that a
 * listener can invoke.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.hero;

namespace mastermind.hol.main
{
	public class TownPopulatePlayerHeroesSignal : Signal<List<PlayerHero>, Action>
	{
	}
}
