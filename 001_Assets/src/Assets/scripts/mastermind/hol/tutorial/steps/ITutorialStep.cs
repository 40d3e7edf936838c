/*
 * A tutorial step aimed at a game object by name: it reports whether that target was found and its
 * world position. WaitForCompletion takes a callback for the tutorial and a step status, and
 * CompleteStep defaults to Success.
 */
using UnityEngine;
using mastermind.hol.gamedata.models.tutorial;

namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    public interface ITutorialStep
    {
        void CompleteStep(TutorialStepStatus stepStatus = TutorialStepStatus.Success);
        void HaltTutorialStep();
        bool TargetGameObjectFound { get; }
        string TargetGameobjectName { get; set; }
        Vector3 TargetWorldPosition { get; }
        IStaticTutorial Tutorial { get; }
        void WaitForCompletion(System.Action<IStaticTutorial, TutorialStepStatus>callback);
    }
}
