/*
 * Plays a pooled AudioSource with a fade-in and a fade-out, and returns its GameObject to
 * HolResourcePool when the sound stops or the fade-out ends. Refresh fetches the AudioSource,
 * mutes it and clears the stop flag; fade times come from StaticSoundFx or the properties; Play
 * then starts the sound. Stop either ends at once or starts a fade-out that Update completes. Both
 * timers run from 0 to 1, advanced by deltaTime times one over the fade seconds.
 */
namespace mastermind.hol.battle.view
{
    using mastermind.hol.gamedata.models.battle;
    using UnityEngine;

    public class BattleAudioSourceView : MonoBehaviour
    {
        private IStaticSoundFx _staticSoundFx;
        private float _fadeInTimer;
        private float _fadeInTimeSeconds;
        /// <summary>
        /// One over the fade seconds, left at 1 if no positive time is set; a 0.5 s fade gives 2,
        /// so the timer reaches 1 after 0.5 s.
        /// </summary>
        private float _fadeInTimeScale = 1f;
        private float _fadeOutTimer;
        private float _fadeOutTimeSeconds;
        private float _fadeOutTimeScale = 1f;
        private bool _stop;
        public HolResourcePool HolResourcePool;
        private AudioSource _audioSource;

        private void Release()
        {
            if (this.HolResourcePool != null)
            {
                this.HolResourcePool.Release(base.gameObject);
            }
        }

        private void ResetFadeInTimer()
        {
            if (this._fadeInTimeSeconds > 0f)
            {
                this._fadeInTimer = 0f;
            }
            else
            {
                // A fade time of zero means full volume at once, with the fade marked done.
                this._audioSource.volume = 1f;
                this._fadeInTimer = 1f;
            }
        }

        private void ResetFadeOutTimer()
        {
            if (this._fadeOutTimeSeconds > 0f)
            {
                this._fadeOutTimer = 0f;
            }
            else
            {
                // A zero fade-out mutes at once; Update then stops and releases on its next frame.
                this._audioSource.volume = 0f;
                this._fadeOutTimer = 1f;
            }
        }

        public void Play(bool immediate = false)
        {
            if (immediate)
            {
                // Skips the fade-in without changing the volume.
                this._fadeInTimer = 1f;
            }
            else
            {
                this.ResetFadeInTimer();
            }
            this._audioSource.Play();
        }

        public void Refresh()
        {
            if (this._audioSource == null)
            {
                this._audioSource = base.gameObject.GetComponent<AudioSource>();
            }
            this._stop = false;
            // Muted so a fade-in starts from silence.
            this._audioSource.volume = 0f;
        }

        public void Stop(bool immediate = false)
        {
            if (immediate)
            {
                this._audioSource.Stop();
                this.Release();
            }
            else
            {
                this.ResetFadeOutTimer();
                this._stop = true;
            }
        }

        private void SetFadeOutTimeSeconds(float value)
        {
            this._fadeOutTimeSeconds = value;
            if (this._fadeOutTimeSeconds > 0f)
            {
                // Only positive times change the scale; the zero-time paths never depend on it.
                this._fadeOutTimeScale = 1f / this._fadeOutTimeSeconds;
            }
        }

        private void SetFadeInTimeSeconds(float value)
        {
            this._fadeInTimeSeconds = value;
            if (this._fadeInTimeSeconds > 0f)
            {
                this._fadeInTimeScale = 1f / this._fadeInTimeSeconds;
            }
        }

        protected void Start()
        {
            this._audioSource = base.gameObject.GetComponent<AudioSource>();
        }

        protected void Update()
        {
            // Checked every frame, whether or not a fade is running.
            if (!this._audioSource.isPlaying)
            {
                this._audioSource.Stop();
                this.Release();
            }
            if (this._stop)
            {
                // Release does not end this method, so the volume is still lowered this frame.
                if ((this._fadeOutTimer >= 1f) || (this._fadeOutTimeSeconds <= 0f))
                {
                    this._audioSource.Stop();
                    this.Release();
                }
                this._fadeOutTimer += Time.deltaTime * this._fadeOutTimeScale;
                // Lerps from the current volume with a growing t, so each frame drops a fraction
                // of what is left: volume 1 at t 0.25 gives 0.75, then t 0.5 gives 0.375, and t of
                // 1 or more gives 0.
                this._audioSource.volume = Mathf.Lerp(this._audioSource.volume, 0f, this._fadeOutTimer);
            }
            else if ((this._fadeInTimer < 1f) && (this._fadeInTimeSeconds > 0f))
            {
                this._fadeInTimer += Time.deltaTime * this._fadeInTimeScale;
                // Linear in the timer, which Lerp clamps to 0..1: timer 0.25 gives volume 0.25.
                this._audioSource.volume = Mathf.Lerp(0f, 1f, this._fadeInTimer);
            }
        }

        public IStaticSoundFx StaticSoundFx
        {
            get
            {
                return this._staticSoundFx;
            }
            set
            {
                this._staticSoundFx = value;
                // Copies both fade times through the property setters, so the scales are
                // recomputed.
                this.FadeOutTimeSeconds = (float) this._staticSoundFx.FadeOutTimeSeconds;
                this.FadeInTimeSeconds = (float) this._staticSoundFx.FadeInTimeSeconds;
            }
        }

        public float FadeInTimeSeconds
        {
            get
            {
                return this._fadeInTimeSeconds;
            }
            set
            {
                this.SetFadeInTimeSeconds(value);
            }
        }

        public float FadeOutTimeSeconds
        {
            get
            {
                return this._fadeOutTimeSeconds;
            }
            set
            {
                this.SetFadeOutTimeSeconds(value);
            }
        }
    }
}
