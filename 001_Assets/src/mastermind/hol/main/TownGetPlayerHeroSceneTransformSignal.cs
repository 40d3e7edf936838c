/*
 * StrangeIoC signal carrying a PlayerHero and an Action<Transform> callback that a listener can
 * invoke to return a Transform.
 */
using UnityEngine;
using System;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.hero;

namespace mastermind.hol.main
{
	public class TownGetPlayerHeroSceneTransformSignal : Signal<PlayerHero, Action<Transform>>
	{
	}
}
