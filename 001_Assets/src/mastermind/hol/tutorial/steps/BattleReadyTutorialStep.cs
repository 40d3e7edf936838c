/*
 * Step that finishes when BattleProxy next raises its immediate load-battle-config event. It
 * reports Success through the stored callback without calling the base WaitForCompletion or
 * CompleteStep.
 */
namespace mastermind.hol.tutorial.steps
{
	using System;
	using System.Collections.Generic;
	using Assets.scripts.mastermind.hol.tutorial.steps;
	using mastermind.hol.battlesim.model;
	using mastermind.hol.gamedata.models.tutorial;
	using UnityEngine;

	public class BattleReadyTutorialStep : TutorialStep
	{
		public BattleReadyTutorialStep(IStaticTutorial tutorial)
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
            BattleProxy.Instance.OnLoadBattleConfigImmediate += this.OnLoadBattleConfig;
			this._callback = callback;
		}

        /// <summary>
        /// The event's own callback argument is neither used nor invoked here. The handler only
        /// detaches itself and reports the step.
        /// </summary>
        private void OnLoadBattleConfig(Action<List<IBattleCharacter>, bool> callback)
		{
			BattleProxy.Instance.OnLoadBattleConfigImmediate -= this.OnLoadBattleConfig;

			this._callback(this._tutorial, TutorialStepStatus.Success);
		}

		protected override void CleanUpTutorialStep()
		{
			// Cleanup also detaches the handler, which covers steps that end before the event
			// arrives.
			BattleProxy.Instance.OnLoadBattleConfigImmediate -= this.OnLoadBattleConfig;
			base.CleanUpTutorialStep();
		}
	}
}
