/*
 * Wraps whichever animation component the GameObject has, using a Mecanim Animator if Awake finds
 * one and a legacy Animation component only when it does not, so callers use one API for both.
 * Play, Stop, Speed and the read-only properties all branch the same way, and with neither
 * component they do nothing or return false or zero. The clip name last passed to Play is kept so
 * the legacy queries can look up its AnimationState.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.property;
using UnityEngine;

public class AnimationProvider : MonoBehaviour
{
    private Animation animLegacyComponent;
    private Animator animMecanimComponent;
    /// <summary>
    /// Legacy path only: the first successful Play starts the clip directly and later calls
    /// cross-fade; it stays true while Play fails, so a failed first play is retried with Play
    /// rather than CrossFade.
    /// </summary>
    private bool firstTime = true;
    private string lastClipPlayed;
    /// <summary>
    /// Starts at float.MinValue so the first Speed assignment never matches the cached value and is
    /// always applied.
    /// </summary>
    private float speed = float.MinValue;

    public void Awake()
    {
        this.animMecanimComponent = base.GetComponent<Animator>();
        if (this.animMecanimComponent == null)
        {
            this.animLegacyComponent = base.GetComponent<Animation>();
        }
    }

    public void Play(string clipName, int layer, float normalizedTime)
    {
        this.lastClipPlayed = clipName;
        if (this.animMecanimComponent != null)
        {
            this.animMecanimComponent.enabled = true;
            this.animMecanimComponent.Play(clipName, layer, normalizedTime);
        }
        else if (this.animLegacyComponent != null)
        {
            if (this.firstTime)
            {
                if (this.animLegacyComponent.Play(clipName))
                {
                    this.firstTime = false;
                }
                else
                {
                    Logger.Error("AnimationProvider.Play failed for {0}", new object[] { clipName });
                }
            }
            else
            {
                this.animLegacyComponent.CrossFade(clipName, StaticGameProp.AnimationCrossFadeLength);
                // The start position is applied only on the cross-fade branch and only when above
                // zero; the first-time branch ignores normalizedTime.
                if (normalizedTime > 0f)
                {
                    AnimationState state = this.animLegacyComponent[this.lastClipPlayed];
                    if (state != null)
                    {
                        state.normalizedTime = normalizedTime;
                    }
                }
            }
        }
    }

    public void Stop()
    {
        if (this.animMecanimComponent != null)
        {
            // Mecanim is stopped by disabling the Animator; Play turns it back on.
            this.animMecanimComponent.enabled = false;
        }
        else if (this.animLegacyComponent != null)
        {
            this.animLegacyComponent.Stop();
        }
    }

    public bool IsPlaying
    {
        get
        {
            // With an Animator this is always false, so only the legacy path ever reports
            // playback.
            return (this.animMecanimComponent != null) ? false : ((this.animLegacyComponent != null) && this.animLegacyComponent.isPlaying);
        }
    }

    public float Speed
    {
        set
        {
            // Skipping near-equal values keeps per-frame assignments cheap; on the legacy path
            // every state in the component gets the speed, not just the current clip.
            if (!MathUtil.NearlyEqualf(this.speed, value))
            {
                this.speed = value;
                if (this.animMecanimComponent != null)
                {
                    this.animMecanimComponent.speed = value;
                }
                else if (this.animLegacyComponent != null)
                {
                    foreach (AnimationState state in this.animLegacyComponent)
                    {
                        state.speed = value;
                    }
                }
            }
        }
    }

    public bool Looping
    {
        get
        {
            if (this.animMecanimComponent != null)
            {
                // Reads layer 0 only, whatever layer was passed to Play.
                AnimatorStateInfo currentAnimatorStateInfo = this.animMecanimComponent.GetCurrentAnimatorStateInfo(0);
                return currentAnimatorStateInfo.loop;
            }
            if (this.animLegacyComponent != null && !string.IsNullOrEmpty(this.lastClipPlayed))
            {
                AnimationState state = this.animLegacyComponent[this.lastClipPlayed];
                // Only WrapMode.Loop counts as looping; every other wrap mode returns false.
                if (state != null && state.wrapMode == WrapMode.Loop)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public float NormalizedTime
    {
        get
        {
            if (this.animMecanimComponent != null)
            {
                AnimatorStateInfo currentAnimatorStateInfo = this.animMecanimComponent.GetCurrentAnimatorStateInfo(0);
                return currentAnimatorStateInfo.normalizedTime;
            }
            if (this.animLegacyComponent != null && !string.IsNullOrEmpty(this.lastClipPlayed))
            {
                AnimationState state = this.animLegacyComponent[this.lastClipPlayed];
                if (state != null)
                {
                    return state.normalizedTime;
                }
            }
            // Zero when there is no component, no clip has been played yet, or the clip has no
            // state.
            return 0f;
        }
    }
}
