/*
 * Base class for steps shown during a battle. Waiting pauses the battle after the base setup, and
 * CompleteStep unpauses it before the base completion runs.
 */
namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    using System;
    using global::mastermind.hol.battlesim.model;
    using global::mastermind.hol.gamedata.models.tutorial;

    public abstract class BattleTutorialStep : TutorialStep
    {
        public BattleTutorialStep(IStaticTutorial tutorial)
            : base(tutorial)
        {
        }

        public override void WaitForCompletion(Action<IStaticTutorial, TutorialStepStatus> callback)
        {
            base.WaitForCompletion(callback);

            BattleProxy.Instance.PauseBattle();
        }

        public override void CompleteStep(TutorialStepStatus stepStatus = TutorialStepStatus.Success)
        {
            BattleProxy.Instance.UnpauseBattle();

            base.CompleteStep(stepStatus);
        }
    }
}
