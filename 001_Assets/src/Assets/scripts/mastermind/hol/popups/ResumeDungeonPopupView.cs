/*
 * Passive view for the resume-dungeon popup: PopulateDungeon stores the game mode and fills the
 * continue message, and the two tap handlers only raise signals that the mediator turns into
 * dispatches.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.battle.model;

namespace Assets.scripts.mastermind.hol.popups
{
	public class ResumeDungeonPopupView : View
	{
		[SerializeField] public UILabel ContinueLabel;

		internal IGameMode GameMode;

		internal Signal QuitTappedSignal = new Signal();
		internal Signal ContinueTappedSignal = new Signal();

		public void PopulateDungeon(string dungeonDisplayName, IGameMode gameMode)
		{
			GameMode = gameMode;
			ContinueLabel.SetKey("CONTINUE_DUNGEON_MSG", dungeonDisplayName);
		}

		public void OnQuitTapped()
		{
			QuitTappedSignal.Dispatch();
		}

		public void OnContinueTapped()
		{
			ContinueTappedSignal.Dispatch();
		}
	}
}
