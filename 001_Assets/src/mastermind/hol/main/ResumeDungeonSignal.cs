/*
 * Declares a signal that hands its IGameMode argument to every listener.
 */
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.battle.model;

namespace mastermind.hol.main
{
	public class ResumeDungeonSignal : Signal<IGameMode>
	{

	}
}
