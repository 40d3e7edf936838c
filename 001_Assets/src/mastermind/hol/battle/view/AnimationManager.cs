/*
 * Keeps a priority-sorted queue of character animations for one GameObject and drives the
 * AnimationProvider on it. PlayAnimation replaces any queued entry of the same priority, sorts the
 * queue highest first and tries to play its head. Update records the current entry's progress,
 * removes it when a non-looping clip ends (or clears the queue for StopQueue), runs its callback,
 * then starts the next head. Pause and UnPause, also called from OnDisable and OnEnable, stop the
 * provider and later resume the current entry at its saved time.
 */
namespace mastermind.hol.battle.view
{
    using mastermind.core.util;
    using mastermind.hol.gamedata.models.animation;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class AnimationManager : MonoBehaviour
    {
        private AnimationProvider _animationProvider;
        private readonly List<QueuedCharacterAnimation> _animationQueue = new List<QueuedCharacterAnimation>();
        private QueuedCharacterAnimation _currentAnimation;
        /// <summary>
        /// Frame on which a clip was last started or resumed; Update skips the completion check on
        /// that frame.
        /// </summary>
        private int _lastFrameUpdate;
        private bool _paused;

        public void Awake()
        {
            if (this._animationProvider == null)
            {
                this._animationProvider = base.GetComponent<AnimationProvider>();
            }
        }

        private void _PlayAnimation()
        {
            if ((this._animationQueue.Count > 0) && (this._animationProvider != null))
            {
                QueuedCharacterAnimation animation = this._animationQueue[0];
                // The head takes over only when its priority is at least the current one and it is
                // a different entry; a current priority 5 is not replaced by a head of priority 3.
                if ((this._currentAnimation == null) || ((this._currentAnimation.Priority <= animation.Priority) && (this._currentAnimation != animation)))
                {
                    this._lastFrameUpdate = Time.frameCount;
                    this._animationProvider.Speed = animation.Speed();
                    // When the new entry uses the same clip, the provider is stopped before Play
                    // so the clip is restarted for it.
                    if ((this._currentAnimation != null) && (this._currentAnimation.Animation.Name == animation.Animation.Name))
                    {
                        this._animationProvider.Stop();
                    }
                    this._animationProvider.Play(animation.Animation.Name, 0, 0f);
                    this._currentAnimation = animation;
                }
                else if ((this._currentAnimation != null) && !this._animationProvider.IsPlaying)
                {
                    // Resume branch: the head does not take over and the provider is idle, so the
                    // current entry is replayed from its stored time. With an Animator, IsPlaying
                    // is always false, so this runs on each call.
                    this._lastFrameUpdate = Time.frameCount;
                    this._animationProvider.Speed = this._currentAnimation.Speed();
                    this._animationProvider.Play(this._currentAnimation.Animation.Name, 0, this._currentAnimation.NormalizedTime);
                }
            }
        }

        public void Flush()
        {
            this._animationQueue.Clear();
            // Playback itself is not stopped here.
            this._currentAnimation = null;
        }

        public void OnDisable()
        {
            this.Pause();
        }

        public void OnEnable()
        {
            this.UnPause();
        }

        public void Pause()
        {
            if (!this._paused)
            {
                this._paused = true;
                if (this._currentAnimation != null)
                {
                    // The current entry is kept so UnPause can resume it.
                    this._animationProvider.Stop();
                }
            }
        }

        public void PlayAnimation(ICharacterAnimation characterAnimation, int priority, Func<float> animationSpeed = null, uint animId = 0, bool stopQueue = false, Action completeCallback = null)
        {
            if (characterAnimation == null)
            {
                Logger.Warn("AnimationManager.PlayAnimation called with null characterAnimation", new object[0]);
            }
            else
            {
                if (animationSpeed == null)
                {
                    // Default speed of 1.
                    animationSpeed = () => 1f;
                }
                QueuedCharacterAnimation item = new QueuedCharacterAnimation {
                    Animation = characterAnimation,
                    Speed = animationSpeed,
                    Priority = priority,
                    Id = animId,
                    StopQueue = stopQueue,
                    CompleteCallback = completeCallback
                };
                // Only one entry per priority is kept, so the descending sort fully fixes the
                // order.
                this._animationQueue.RemoveAll(x => x.Priority == priority);
                this._animationQueue.Add(item);
                this._animationQueue.Sort((a, b) => -a.Priority.CompareTo(b.Priority));
                // A looping clip of the same name adopts the new entry without a restart, so
                // _PlayAnimation sees it as the head and does not replay it. Example: looping idle
                // at priority 1 stays running when idle is requested again at priority 1.
                if (((this._currentAnimation != null) && ((this._currentAnimation.Animation.Name == item.Animation.Name) && (this._currentAnimation.Priority <= item.Priority))) && this._animationProvider.Looping)
                {
                    this._currentAnimation = item;
                }
                if (!this._paused)
                {
                    this._PlayAnimation();
                }
            }
        }

        public void StopAnimation(uint animationId)
        {
            // Clearing the current entry does not stop the provider; the next Update starts the
            // new head.
            if ((this._currentAnimation != null) && (this._currentAnimation.Id == animationId))
            {
                this._currentAnimation = null;
            }
            this._animationQueue.RemoveAll(x => x.Id == animationId);
        }

        private void Update()
        {
            if ((this._currentAnimation != null) && !this._paused)
            {
                // Looping clips take the provider's time as is, since it wraps; non-looping clips
                // keep the maximum so the stored time never moves back, e.g. after a replay.
                this._currentAnimation.NormalizedTime = this._animationProvider.Looping ? this._animationProvider.NormalizedTime : Math.Max(this._currentAnimation.NormalizedTime, this._animationProvider.NormalizedTime);
                if (Time.frameCount > this._lastFrameUpdate)
                {
                    // Finished when a non-looping clip reaches 0.99, or when the provider reports
                    // 0 after the stored time passed 0.5; stored 0.8 and provider 0 counts as
                    // done.
                    if (!this._animationProvider.Looping && ((this._currentAnimation.NormalizedTime >= 0.99f) || ((this._animationProvider.NormalizedTime == 0f) && (this._currentAnimation.NormalizedTime > 0.5f))))
                    {
                        if (this._currentAnimation.StopQueue)
                        {
                            // StopQueue clears everything, including the finished entry.
                            this._animationQueue.Clear();
                        }
                        else
                        {
                            this._animationQueue.Remove(this._currentAnimation);
                        }
                        if (this._currentAnimation.CompleteCallback != null)
                        {
                            this._currentAnimation.CompleteCallback();
                        }
                        this._currentAnimation = null;
                    }
                    else
                    {
                        // Speed is re-read from the delegate every frame, so a changing source
                        // takes effect.
                        this._animationProvider.Speed = this._currentAnimation.Speed();
                    }
                }
            }
            // When not paused, a null current entry starts the next queued animation.
            if ((this._currentAnimation == null) && !this._paused)
            {
                this._PlayAnimation();
            }
        }

        public void UnPause()
        {
            if (this._paused)
            {
                this._paused = false;
                if (this._currentAnimation != null)
                {
                    // Nothing is replayed if no entry was current when paused.
                    this._PlayAnimation();
                }
            }
        }

        public string CharacterName { get; set; }

        public bool DebugLogStates { get; set; }

        public bool Paused
        {
            get
            {
                return this._paused;
            }
        }
    }
}
