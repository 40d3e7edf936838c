/*
 * StrangeIoC signal whose dispatch passes a single int argument to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class ResetHarvesterBattleAttemptsSignal : Signal<int>
	{
	}
}
