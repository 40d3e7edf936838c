/*
 * Tutorial step that completes when the player taps a named object in the town. On waiting it
 * subscribes to the town's object-selected signal, taken from the first strange context, and, if
 * input is blocked, disables every other enabled collider except the skip-tutorial button. A
 * selection whose name matches the target completes the step, and cleanup unsubscribes, re-enables
 * the disabled colliders and then restores the base class's widgets.
 */
using UnityEngine;
using mastermind.hol.gamedata.models.tutorial;
using Assets.scripts.mastermind.hol.tutorial.steps;
using System.Collections.Generic;
using mastermind.hol.main;
using mastermind.hol.common;
using strange.extensions.context.impl;

namespace mastermind.hol.tutorial.steps
{
    public class TownTapTutorialStep : TutorialStep
    {
        private TownObjectSelectedSignal _townObjectSelectedSignal;

        private List<Collider> _colliders;

        public TownTapTutorialStep(IStaticTutorial tutorial) : base(tutorial) { }

        public override Vector3 TargetWorldPosition
        {
            get
            {
                // Projects the target through the camera for its own layer, adds the offset with y
                // negated, then unprojects through the Tutorial UI camera; for example, a target
                // at screen (400, 300) with offset (10, 20) gives (410, 280).
                Vector3 screenPos = NGUITools.FindCameraForLayer(_targetGameObject.layer).WorldToScreenPoint(_targetGameObject.transform.position)
                    + new Vector3(_tutorial.TargetOffset.x, -_tutorial.TargetOffset.y);
                return NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Tutorial UI")).ScreenToWorldPoint(screenPos);
            }
        }

        public override void WaitForCompletion(System.Action<IStaticTutorial, TutorialStepStatus> callback)
        {
            base.WaitForCompletion(callback);

            SignalContext signalContext = Context.firstContext as SignalContext;
            if (signalContext != null)
            {
                _townObjectSelectedSignal = signalContext.injectionBinder.GetInstance<TownObjectSelectedSignal>() as TownObjectSelectedSignal;
            }
            if (_townObjectSelectedSignal != null)
            {
                _townObjectSelectedSignal.AddListener(OnTownObjectSelected);
            }

            if (_tutorial.BlockInput)
            {
                _colliders = new List<Collider>();
                foreach (Collider collider in GameObject.FindObjectsOfType(typeof(Collider)) as Collider[])
                {
                    if (collider.name == SkipTutorialButtonName)
                    {
                        continue;
                    }

                    // The target's own collider is left on so that it can still be tapped.
                    if (collider.enabled && collider.name != _tutorial.TargetGameobjectName)
                    {
                        collider.enabled = false;
                        _colliders.Add(collider);
                    }
                }
            }
        }

        public void OnTownObjectSelected(GameObject townObject)
        {
            if (townObject.name == _tutorial.TargetGameobjectName)
            {
                CompleteStep(TutorialStepStatus.Success);
            }
        }

        protected override void CleanUpTutorialStep()
        {
            // Unsubscribing first means a later tap on the target cannot complete the step a
            // second time once CompleteStep has run its cleanup.
            if (_townObjectSelectedSignal != null)
            {
                _townObjectSelectedSignal.RemoveListener(OnTownObjectSelected);
            }

            if (_colliders != null)
            {
                foreach (Collider collider in _colliders)
                {
                    if (collider != null)
                    {
                        collider.enabled = true;
                    }
                }
                _colliders.Clear();
            }

            base.CleanUpTutorialStep();
        }
    }
}
