/*
 * Declares a signal whose listeners receive the IGameMode it is dispatched with.
 */
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.battle.model;

namespace mastermind.hol.main
{
	public class EnterDungeonSignal : Signal<IGameMode>
	{

	}
}
