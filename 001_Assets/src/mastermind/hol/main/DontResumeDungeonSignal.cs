/*
 * Declares a signal carrying an IGameMode together with a QuitDungeonParams value.
 */
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.battle.model;

namespace mastermind.hol.main
{
	public class DontResumeDungeonSignal : Signal<IGameMode, QuitDungeonParams>
	{

	}
}
