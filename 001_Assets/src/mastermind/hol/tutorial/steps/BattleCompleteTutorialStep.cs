/*
 * Step that finishes when BattleProxy reports that the battle has completed. WaitForCompletion
 * skips the base setup and stores the callback itself. The handler unsubscribes and then reports
 * Success straight through that callback rather than through CompleteStep.
 */
namespace mastermind.hol.tutorial.steps
{
	using System;
	using Assets.scripts.mastermind.hol.tutorial.steps;
	using mastermind.hol.battlesim.model;
	using mastermind.hol.gamedata.models.tutorial;
	using UnityEngine;

	public class BattleCompleteTutorialStep : TutorialStep
	{
		public BattleCompleteTutorialStep(IStaticTutorial tutorial)
			: base(tutorial)
		{
		}

		public override Vector3 TargetWorldPosition
		{
			get { return Vector3.zero; }
		}

		public override bool TargetGameObjectFound
		{
			get { return true; }
		}

		public override void WaitForCompletion(Action<IStaticTutorial, TutorialStepStatus> callback)
		{
			BattleProxy.Instance.OnBattleCompleted += this.OnBattleCompleted;
			this._callback = callback;
		}

		private void OnBattleCompleted()
		{
			// Removing the handler first means a later completion event cannot report the step
			// again.
			BattleProxy.Instance.OnBattleCompleted -= this.OnBattleCompleted;

			this._callback(this._tutorial, TutorialStepStatus.Success);
		}

		protected override void CleanUpTutorialStep()
		{
			BattleProxy.Instance.OnBattleCompleted -= this.OnBattleCompleted;
			base.CleanUpTutorialStep();
		}
	}
}
