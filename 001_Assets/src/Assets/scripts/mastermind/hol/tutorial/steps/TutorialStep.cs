/*
 * Describes one tutorial step that waits for the player to finish an action and then reports back
 * through a callback. WaitForCompletion stores the callback and, when the tutorial blocks input,
 * disables every enabled NGUI widget container and drag-scroll view it finds, remembering each
 * one; CleanUpTutorialStep re-enables exactly those. CompleteStep cleans up and then invokes the
 * callback with the tutorial and a status, while HaltTutorialStep cleans up without calling back.
 * Subclasses supply the target's world position and decide when to call CompleteStep.
 */
using UnityEngine;
using mastermind.hol.gamedata.models.tutorial;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    public abstract class TutorialStep : ITutorialStep
    {
        protected const string SkipTutorialButtonName = "SkipTutorialButton";

        protected IStaticTutorial _tutorial;

        protected GameObject _targetGameObject;

        protected System.Action<IStaticTutorial, TutorialStepStatus> _callback;

        /// <summary>
        /// Only components this step itself disabled are recorded, so anything that was already
        /// disabled before the step stays disabled after cleanup.
        /// </summary>
        private List<UIWidgetContainer> _toggledElements;

        private List<UIDragScrollView> _toggledDragScrollViews;

        public TutorialStep(IStaticTutorial tutorial)
        {
            _tutorial = tutorial;

            _toggledElements = new List<UIWidgetContainer>();
            _toggledDragScrollViews = new List<UIDragScrollView>();

            TargetGameobjectName = _tutorial.TargetGameobjectName;
        }

        public abstract Vector3 TargetWorldPosition { get; }
       
        public virtual void WaitForCompletion(System.Action<IStaticTutorial, TutorialStepStatus> callback)
        {
            // Reset so that the lists hold only what this wait disables.
            _toggledElements.Clear();
            _toggledDragScrollViews.Clear();

            if (_tutorial.BlockInput)
            {
                foreach (UIWidgetContainer element in GameObject.FindObjectsOfType(typeof(UIWidgetContainer)) as UIWidgetContainer[])
                {
                    if (element.enabled)
                    {
                        element.enabled = false;

                        _toggledElements.Add(element);
                    }
                }

                foreach (UIDragScrollView dragScrollView in GameObject.FindObjectsOfType(typeof(UIDragScrollView)) as UIDragScrollView[])
                {
                    if (dragScrollView.enabled)
                    {
                        dragScrollView.enabled = false;

                        _toggledDragScrollViews.Add(dragScrollView);
                    }
                }
            }
           

            // Cache the callback so we know how to return the tutorial once we're complete.
            _callback = callback;
        }

        public string TargetGameobjectName { get; set; }

        /// <summary>
        /// Reading this property has a side effect: it runs GameObject.Find by name and caches the
        /// result in _targetGameObject, which subclasses such as TownTapTutorialStep then use to
        /// compute TargetWorldPosition, so it must be read before that position is.
        /// </summary>
        public virtual bool TargetGameObjectFound
        {
            get
            {
                _targetGameObject = GameObject.Find(TargetGameobjectName);

                return _targetGameObject != null;
            }
        }

        public IStaticTutorial Tutorial
        {
            get { return _tutorial; }
        }

        protected virtual void CleanUpTutorialStep()
        {
            if (_tutorial.BlockInput)
            {
                _toggledElements.ForEach(delegate(UIWidgetContainer element)
                {
                    // Skips components whose objects were destroyed while the step was active,
                    // since Unity's overloaded null check treats destroyed objects as null.
                    if (element != null)
                    {
                        element.enabled = true;
                    }
                });

                _toggledElements.Clear();

                _toggledDragScrollViews.ForEach(delegate(UIDragScrollView dragScrollView)
                {
                    if (dragScrollView != null)
                    {
                        dragScrollView.enabled = true;
                    }
                });

                _toggledDragScrollViews.Clear();
            }
        }

        public void HaltTutorialStep()
        {
            CleanUpTutorialStep();
        }

        public virtual void CompleteStep(TutorialStepStatus stepStatus = TutorialStepStatus.Success)
        {
            CleanUpTutorialStep();

            if (_callback != null)
            {
                _callback(_tutorial, stepStatus);
            }
        }
    }
}
