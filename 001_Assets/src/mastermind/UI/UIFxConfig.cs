/*
 * Settings for one tween stage of a UI effect; a positive Speed makes UIFxCommand derive the
 * duration from distance, otherwise Duration is used. SteeperCurves defaults to true.
 */
using System;
using UnityEngine;

namespace mastermind.UI
{
    public class UIFxConfig
    {
        public int StaticVisualFxId;
        public int StaticSfxId;
        public Vector3 ScreenPositionStart;
        public Vector3 ScreenPositionDestination;
        public UITweener.Method Method;
        public UITweener.Style Style;
        public float TweenDelay;
        public float Speed;
        public float Duration;
        public Func<UIFxConfig, TweenPosition, bool> CompleteVfxAction;
        public bool SteeperCurves = true;
    }
}
