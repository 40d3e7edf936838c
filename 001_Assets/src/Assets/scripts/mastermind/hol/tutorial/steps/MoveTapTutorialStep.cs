/*
 * Ground tap step that, after a matching tap, lets the battle run until the tapping character is
 * within 1 unit of the tapped point. It then completes through the ground step.
 */
namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    using System;
    using System.Collections;
    using global::mastermind.core.util;
    using global::mastermind.gamedata.util;
    using global::mastermind.hol.battlesim.model;
    using global::mastermind.hol.gamedata.models.tutorial;

    public class MoveTapTutorialStep : GroundTapTutorialStep
    {
        public MoveTapTutorialStep(IStaticTutorial tutorial)
            : base(tutorial)
        {
        }

        protected override void TutorialTargetTapped(MMVector3 position, IBattleCharacter character)
        {
            ThreadHelper.Instance.StartCoroutine(this.WaitForTarget(position, character, () =>
            {
                base.TutorialTargetTapped(position, character);
            }));
        }

        private IEnumerator WaitForTarget(MMVector3 target, IBattleCharacter character, Action doneCallback)
        {
            // The battle is unpaused so that the character can move, and the loop rechecks the
            // distance once per frame. The base CompleteStep later unpauses the battle again.
            BattleProxy.Instance.UnpauseBattle();

            while (MMVector3.Distance(character.Position, target) > 1f)
            {
                yield return null;
            }

            doneCallback();
        }
    }
}
