/*
 * Plays one static visual effect: it looks up IStaticVisualFx by StaticVisualFxId, acquires one
 * pooled instance per emitter, and gives each instance one disabled TweenPosition per UIFxConfig.
 * When every emitter has answered, it moves the instances' transforms to the pool container's
 * layer and starts stage 0 on each instance. _tweenIndex is the stage shared by all instances. The
 * first instance's finish events, or a timer for ping-pong stages, advance it and run each stage's
 * CompleteVfxAction as that stage is left. The last stage ends in Cleanup, which removes the
 * tweens and returns the instances to the pool.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.battle;
using mastermind.hol.battle.view;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.main;
using strange.extensions.command.impl;
using UnityEngine;
using Assets.scripts.mastermind.hol.main;

namespace mastermind.UI
{
    public class UIFxCommand : Command
    {
        [Inject]
        public int StaticVisualFxId { get; set; }

        [Inject]
        public List<UIFxConfig> UIFxConfigList { get; set; }

        private GameObject _vfx;
        /// <summary>
        /// Current stage, shared by every tween sequence.
        /// </summary>
        private int _tweenIndex;
        /// <summary>
        /// One tween list per loaded instance, each holding one tween per config in config order.
        /// </summary>
        private List<List<TweenPosition>> _vfxTweenSequencesList = new List<List<TweenPosition>>();
        private List<Transform> _transforms = new List<Transform>();
        private List<GameObject> _vfxInstances = new List<GameObject>();

        public override void Execute()
        {
			IStaticVisualFx staticVisualFx = StaticDataModel.Instance.Get<IStaticVisualFx>(StaticVisualFxId);

            if (staticVisualFx != null && staticVisualFx.Emitters.Count > 0)
            {
                int emitterIndex = 0;
                // emitterIndex counts successful loads and names the sequence being built, so
                // sequence 0 belongs to the first instance that loaded; loadAttemptIndex counts
                // every callback, failed ones included.
                int loadAttemptIndex = 0;

                foreach (string emitter in staticVisualFx.Emitters)
                {
                    HolResourcePool.Instance.Acquire(emitter, vfxInstance =>
                        {
                            loadAttemptIndex++;

                            if (vfxInstance != null)
                            {
                                _vfxTweenSequencesList.Add(new List<TweenPosition>());
                                // The last loaded instance is kept for completion actions;
                                // Cleanup releases every loaded instance.
                                _vfx = vfxInstance;
                                _vfxInstances.Add(vfxInstance);

                                //Let's just make sure this is visible for starters
                                BattleVisualFxView viewForVfx = vfxInstance.GetComponent<BattleVisualFxView>();
                                if (viewForVfx == null)
                                {
                                    viewForVfx = vfxInstance.AddComponent<BattleVisualFxView>();
                                }

                                viewForVfx.Init(staticVisualFx);
                                viewForVfx.Refresh();

                                vfxInstance.transform.parent = MainContext.AppPoolContainer;

                                _transforms.AddRange(_vfx.GetComponentsInChildren<Transform>(true));

                                vfxInstance.SetActive(true);

                                for (int i = 0; i < UIFxConfigList.Count; i++)
                                {
                                    UIFxConfig fxConfig = UIFxConfigList[i];

                                    TweenPosition tweenPos = vfxInstance.AddComponent<TweenPosition>();
                                    tweenPos.from = fxConfig.ScreenPositionStart;
                                    tweenPos.to = fxConfig.ScreenPositionDestination;
                                    tweenPos.style = fxConfig.Style;
                                    tweenPos.delay = fxConfig.TweenDelay;
                                    tweenPos.method = fxConfig.Method;
                                    tweenPos.steeperCurves = fxConfig.SteeperCurves;
                                    // Speed wins over Duration: from (0, 0, 0) to (3, 4, 0) at
                                    // Speed 2 lasts 5 / 2 = 2.5 seconds.
                                    tweenPos.duration = (fxConfig.Speed > 0) ? Vector3.Distance(tweenPos.to, tweenPos.from) / fxConfig.Speed : fxConfig.Duration;

                                    // Disabled so the tween waits for its stage instead of playing
                                    // at once.
                                    tweenPos.enabled = false;

    
                                    // from and to are world positions, as produced for the UI
                                    // camera.
                                    tweenPos.worldSpace = true;

                                    _vfxTweenSequencesList[emitterIndex].Add(tweenPos);

                                    // The last tween finishes the effect; the others advance the
                                    // chain. Only the first sequence drives the chain.
                                    if (emitterIndex == 0 && i == UIFxConfigList.Count - 1)
                                    {
                                        //The last one
                                        EventDelegate tweenDone =
                                            new EventDelegate(Cleanup);
                                        tweenPos.AddOnFinished(tweenDone);
                                    }
                                    else if (emitterIndex == 0)
                                    {
                                        EventDelegate tweenDone = new EventDelegate(ActivateNextTween);
                                        tweenPos.AddOnFinished(tweenDone);
                                    }
                                }

                                // The first stage's sound plays as each instance is set up.
                                if (UIFxConfigList[0].StaticSfxId > 0)
                                {
                                    SfxManager.Play(UIFxConfigList[0].StaticSfxId);
                                }

                                emitterIndex++;
                            }

                            // Starts only after every emitter has answered; if every load failed
                            // there are no sequences and no tween starts.
                            if (loadAttemptIndex == staticVisualFx.Emitters.Count)
                            {
                                //Let's just make sure we are visible now
                                foreach (var t in _transforms)
                                {
                                    // Applied only now, once all instances are in; Cleanup resets
                                    // them to Default.
                                    t.gameObject.layer = MainContext.AppPoolContainer.gameObject.layer;
                            }

                                if (_vfxTweenSequencesList.Count > 0)
                                {
                                    foreach (List<TweenPosition> tpl in _vfxTweenSequencesList)
                            {
                                    if (tpl.Count > 0)
                                        {
                                            tpl[_tweenIndex].enabled = true; //Start the first one!
                                            tpl[_tweenIndex].PlayForward();
                                        }
                                    }

                                    // A ping-pong first stage needs the timer too, for the reason
                                    // given in ActivateNextTween.
                                    if (UIFxConfigList[0].Style == UITweener.Style.PingPong)
                                    {
                                        ThreadHelper.Instance.StartCoroutine(TweenTimer(UIFxConfigList[0].Duration));
                                    }
                                }
                            }
                        });
                }
            }
            else
            {
                //Direct - no vfx object to construct
                if (UIFxConfigList[0].CompleteVfxAction != null)
                {
                    // No instance exists in this branch, so the callback receives a null tween.
                    UIFxConfigList[0].CompleteVfxAction(UIFxConfigList[0], _vfx != null ? _vfx.GetComponent<TweenPosition>() : null);
                }
            }
        }

        /// <summary>
        /// Completes the current stage once and starts the next stage on each sequence.
        /// </summary>
        private void ActivateNextTween()
        {
            // Called by the finish event of the first sequence's current tween or by TweenTimer;
            // leaving the last stage is handled by Cleanup instead.
            if (UIFxConfigList[_tweenIndex].CompleteVfxAction != null)
            {
                UIFxConfigList[_tweenIndex].CompleteVfxAction(UIFxConfigList[_tweenIndex], _vfx.GetComponent<TweenPosition>());
            }

            // Callers only come here while a later stage exists, so the index stays in range.
            _tweenIndex++;

            UIFxConfig fxConfig = UIFxConfigList[_tweenIndex];

            // Ping-pong would never end on its own, so a timer advances the chain after Duration.
            if (fxConfig.Style == UITweener.Style.PingPong)
            {
                ThreadHelper.Instance.StartCoroutine(TweenTimer(fxConfig.Duration));
            }

            foreach (List<TweenPosition> tpl in _vfxTweenSequencesList)
            {
                if (tpl.Count > 0)
                {
                    tpl[_tweenIndex - 1].enabled = false;

                    // Each stage starts where the previous one left the object, replacing the
                    // start position stored at setup, and its duration is recomputed for the new
                    // distance.
                    tpl[_tweenIndex].from = tpl[_tweenIndex].transform.position;
                    tpl[_tweenIndex].duration = (fxConfig.Speed > 0) ? Vector3.Distance(tpl[_tweenIndex].to, tpl[_tweenIndex].from) / fxConfig.Speed : fxConfig.Duration;
					
                    // Each ping-pong leg lasts 1/Speed seconds.
                    if (fxConfig.Style == UITweener.Style.PingPong)
                    {
                        //let's make bounce!
                        tpl[_tweenIndex].to = tpl[_tweenIndex].transform.position + fxConfig.ScreenPositionDestination;
                        // With a Speed of 1.5 each leg takes about 0.67 seconds, while the stage
                        // as a whole lasts Duration.
                        tpl[_tweenIndex].duration = 1f / fxConfig.Speed;
                    }

                    tpl[_tweenIndex].enabled = true;
                    tpl[_tweenIndex].PlayForward();

                    // The stage's sound plays once per sequence.
                    if (UIFxConfigList[_tweenIndex].StaticSfxId > 0)
                    {
                        SfxManager.Play(fxConfig.StaticSfxId);
                    }
                }
            }
        }

        private System.Collections.IEnumerator TweenTimer(float duration)
        {
            yield return new WaitForSeconds(duration);
            // The index is read when the timer fires: on the last stage it finishes the effect,
            // otherwise it advances.
            if (_tweenIndex == UIFxConfigList.Count - 1)
            {
                Cleanup();
            }
            else
            {
                ActivateNextTween();
            }
        }

        /// <summary>
        /// Resets layers, removes the tweens and returns the instances to the pool; the last
        /// config's completion action runs before the release.
        /// </summary>
        private void Cleanup()
        {
            foreach (Transform t in _transforms)
            {
                t.gameObject.layer = LayerMask.NameToLayer("Default");
            }

            // The lists are nulled here, so Cleanup can run only once per command.
            _transforms = null;

            foreach (List<TweenPosition> tpl in _vfxTweenSequencesList)
            {
                foreach (TweenPosition tp in tpl)
                {
                    // Object.Destroy takes effect at the end of the frame, so the completion
                    // action below can still find a TweenPosition on _vfx.
                    UnityEngine.Object.Destroy(tp);
                }
            }
            _vfxTweenSequencesList = null;

            // _tweenIndex is the last stage here, so this runs the last config's completion
            // action, such as a reward's hit effect.
            if (UIFxConfigList[_tweenIndex].CompleteVfxAction != null)
            {
                UIFxConfigList[_tweenIndex].CompleteVfxAction(UIFxConfigList[_tweenIndex], _vfx.GetComponent<TweenPosition>());
            }

            foreach (GameObject vfx in _vfxInstances)
            {
                // Each instance is moved back under the pool container before release, since setup
                // parented it to MainContext.AppPoolContainer.
                vfx.transform.parent = HolResourcePool.Instance.Container;

                HolResourcePool.Instance.Release(vfx);
            }
        }
    }
}
