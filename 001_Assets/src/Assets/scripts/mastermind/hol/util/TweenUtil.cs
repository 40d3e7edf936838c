using UnityEngine;

namespace Assets.scripts.mastermind.hol.util
{
    /// <summary>
    /// Starts NGUI tweens in one call: from, to, duration, delay, easing and a finish callback.
    /// A tween already on the object is reused, as NGUI's Begin does.
    /// </summary>
    public static class TweenUtil
    {
        /// <summary>
        /// Fades from the object's current alpha.
        /// </summary>
        public static TweenAlpha TweenAlpha(GameObject go, float to, float duration, float delay = 0f, EventDelegate.Callback onFinished = null)
        {
            global::TweenAlpha tween = global::TweenAlpha.Begin(go, duration, to);
            return Configure(tween, delay, UITweener.Method.Linear, onFinished);
        }

        public static TweenAlpha TweenAlpha(GameObject go, float from, float to, float duration, float delay, EventDelegate.Callback onFinished = null)
        {
            return TweenAlpha(go, from, to, duration, delay, UITweener.Method.Linear, onFinished);
        }

        public static TweenAlpha TweenAlpha(GameObject go, float from, float to, float duration, float delay, UITweener.Method method, EventDelegate.Callback onFinished)
        {
            return Tween<global::TweenAlpha, float>(go, from, to, duration, delay, method, onFinished);
        }

        /// <summary>
        /// T must have public fields "from" and "to" of type TValue, as NGUI's tweens do.
        /// </summary>
        public static T Tween<T, TValue>(GameObject go, TValue from, TValue to, float duration, float delay, UITweener.Method method, EventDelegate.Callback onFinished) where T : UITweener
        {
            T tween = UITweener.Begin<T>(go, duration);
            typeof(T).GetField("from").SetValue(tween, from);
            typeof(T).GetField("to").SetValue(tween, to);
            tween.ResetToBeginning();
            return Configure(tween, delay, method, onFinished);
        }

        private static T Configure<T>(T tween, float delay, UITweener.Method method, EventDelegate.Callback onFinished) where T : UITweener
        {
            tween.delay = delay;
            tween.method = method;
            tween.onFinished.Clear();
            if (onFinished != null)
            {
                tween.AddOnFinished(onFinished);
            }
            tween.PlayForward();
            return tween;
        }
    }
}
