/*
 * StrangeIoC signal with no payload; dispatching it only notifies the listeners added to it.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class TownHeroesViewSelectedSignal : Signal
	{
	}
}
