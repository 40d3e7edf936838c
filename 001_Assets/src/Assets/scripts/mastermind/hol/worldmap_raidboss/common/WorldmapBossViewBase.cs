/*
 * Shows a boss dungeon's limited-time text and refreshes it from the model every frame, while
 * watching the time left. Once less than a second remains, it waits two seconds and dispatches
 * BossDungeonExpired. This happens once per Populate call, because the expired flag is reset only
 * there.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;
using System;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.common
{
    public class WorldmapBossViewBase : View
    {
        [SerializeField]
        public UILabel LimitedTimeLabel;

        private bool _dungeonExpired;
        private IBossListDisplayModel _model;

        internal readonly Signal BossDungeonExpired = new Signal();

        protected void Populate(IBossListDisplayModel model)
        {
            _model = model;
            _dungeonExpired = false;
            UpdateTimeLabel();
        }

        /// <summary>
        /// Until Populate has set a model, the per-frame update does nothing.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            UpdateTimeLabel();
        }

        private void UpdateTimeLabel()
        {
            if (_model != null)
            {
                LimitedTimeLabel.text = _model.DisplayLimitedTimeText;

                if (!_dungeonExpired)
                {
                    TimeSpan timespan = _model.StaticDungeon.GetTimeSpanRemaining();

                    // Anything under 1000 ms counts as expired. A dungeon with 0.5 s left, or one
                    // already past its end, starts the delayed signal.
                    if (timespan.TotalMilliseconds < 1000)
                    {
                        _dungeonExpired = true;
                        StartCoroutine(WaitAndDispatch());
                    }
                }
            }
        }

        private IEnumerator WaitAndDispatch()
        {
            yield return new WaitForSeconds(2);
            BossDungeonExpired.Dispatch();
            yield break;
        }
    }
}
