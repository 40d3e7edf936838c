/*
 * Sizes an NGUI sprite as a progress bar by setting its width between the sprite's minimum width
 * and the width it had when first measured. Both bounds are cached lazily, with 0 meaning not yet
 * read. Awake reads them up front so that the full width is captured before any SetPercent shrinks
 * the sprite.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.hol.common.view
{
    public class HolProgressBar : MonoBehaviour
    {
        [SerializeField]
        public UISprite ProgressBar;
        private int _maxWidth;
        private int _minWidth;
        /// <summary>
        /// Starting at positive infinity guarantees the first SetPercent differs from any clamped
        /// value, so the first call always applies.
        /// </summary>
        private float _percent = float.PositiveInfinity;
        private bool _active = true;

        protected void Awake()
        {
            MaxWidth();
            MinWidth();
        }

        public void SetPercent(float percent, bool force = false)
        {
            var newpercent = Mathf.Clamp01(percent);

            if (_percent != newpercent || force)
            {
                _percent = newpercent;

                // Any percent at or below float.Epsilon counts as empty: the sprite is shrunk to
                // its minimum width and disabled.
                var active = (_percent > float.Epsilon);

                if (active)
                {
                    // Example: with a minimum of 20, a maximum of 200 and a percent of 0.5, the
                    // width is (int)(0.5 * 180) + 20 = 110.
                    ProgressBar.width = (int)(_percent * (MaxWidth() - MinWidth())) + MinWidth();
                }
                else
                {
                    /* This is only here to make sure MinWidth/MaxWidth are calculated correctly. */
                    MaxWidth();
                    ProgressBar.width = MinWidth();
                }

                if (active != _active)
                {
                    // only change the active state if it's different
                    _active = active;
                    ProgressBar.enabled = _active;
                }
            }
        }

        public void ResetMaxWidth()
        {
            // The next MaxWidth call rereads the sprite's width, so whatever width the sprite has
            // at that moment becomes the new full width.
            _maxWidth = 0;
        }

        private int MaxWidth()
        {
            if (_maxWidth == 0)
            {
                _maxWidth = ProgressBar.width;
            }

            return _maxWidth;
        }

        private int MinWidth()
        {
            if (_minWidth == 0)
            {
                _minWidth = ProgressBar.minWidth;
            }

            return _minWidth;
        }
    }
}
