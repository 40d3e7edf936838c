/*
 * Declares a StrangeIoC signal whose dispatch carries an IGameMode and an int.
 */
using mastermind.hol.battlesim;
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.battle.model;

namespace mastermind.hol.main
{
	public class AutoCompleteDungeonSignal : Signal<IGameMode, int>
	{

	}
}
