/*
 * Battle step that opens the popup whose Popups enum name is stored as the target name. It
 * completes once a popup dismissal callback fires, and the battle stays paused until then. The
 * target always counts as found and needs no position.
 */
using System;

namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    using Assets.scripts.mastermind.hol.common;
    using global::mastermind.core.util;
    using global::mastermind.hol.gamedata.models.tutorial;
    using UnityEngine;

    public class PopupCloseTutorialStep : BattleTutorialStep
    {
        public PopupCloseTutorialStep(IStaticTutorial tutorial)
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
            base.WaitForCompletion(callback);

            // Enum.IsDefined with a string matches member names exactly, case included. A name
            // that fails this check leaves only an error log and no completion hook.
            if (Enum.IsDefined(typeof(Popups), this._tutorial.TargetGameobjectName))
            {
                PopupManager.Instance.AddDismissCallback(() =>
                {
                    this.CompleteStep();
                });

                // Parse cannot fail here, because IsDefined has already accepted the name.
                var popupToLoad = (Popups)Enum.Parse(typeof(Popups), this._tutorial.TargetGameobjectName);
                PopupManager.Instance.LoadPopup(popupToLoad, false);
            }
            else
            {
                Logger.Error("TUTORIAL - no popup found for type: {0}", this._tutorial.TargetGameobjectName);
            }
        }

        public override void CompleteStep(TutorialStepStatus stepStatus = TutorialStepStatus.Success)
        {
            PopupManager.Instance.RemoveDismissCallback(() =>
            {
                this.CompleteStep(stepStatus);
            });

            base.CompleteStep(stepStatus);
        }
    }
}
