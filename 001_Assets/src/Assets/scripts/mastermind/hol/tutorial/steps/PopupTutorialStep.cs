/*
 * Step that opens the popup named by its target name and completes at once, without waiting for
 * the popup to close. It derives from TutorialStep directly, so no battle pause is involved.
 */
using System;

namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    using Assets.scripts.mastermind.hol.common;
    using global::mastermind.core.util;
    using global::mastermind.hol.gamedata.models.tutorial;
    using UnityEngine;

    public class PopupTutorialStep : TutorialStep
    {
        public PopupTutorialStep(IStaticTutorial tutorial)
            : base(tutorial)
        {
        }

        public override Vector3 TargetWorldPosition
        {
            get { return Vector3.zero; }
        }

        public override bool TargetGameObjectFound
        {
            // The target always counts as found, because this step has no scene object to locate.
            get { return true; }
        }

        public override void WaitForCompletion(Action<IStaticTutorial, TutorialStepStatus> callback)
        {
            base.WaitForCompletion(callback);

            // An unknown name is only logged at normal level, and the step still completes below.
            if (Enum.IsDefined(typeof(Popups), this._tutorial.TargetGameobjectName))
            {
                var popupToLoad = (Popups)Enum.Parse(typeof(Popups), this._tutorial.TargetGameobjectName);
                PopupManager.Instance.LoadPopup(popupToLoad, false);
            }
            else
            {
                Logger.Log("TUTORIAL - no popup found for type: {0}", this._tutorial.TargetGameobjectName);
            }

            this.CompleteStep();
        }
    }
}
