/*
 * Shows one daily-reward goal. Populate stores the goal, loads its icon asynchronously and starts
 * a coroutine. Every 0.1 seconds that coroutine shows either a claim label or a countdown for the
 * goal's current recurring interval. The coroutine also caches whether the goal is claimable, and
 * a tap raises ClaimTapped only while that cached flag is true.
 */
using System.Collections;
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.util;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.home
{
    public class DailyRewardView : View
    {
        [SerializeField] public UILabel ClaimLabel;
        [SerializeField] public UILabel CountdownLabel;
        [SerializeField] public UISprite Icon;

        /// <summary>
        /// Claimability as of the last refresh tick, so it can lag the goal's real state by up to
        /// 0.1 seconds.
        /// </summary>
        private bool _claimable;
        private PlayerGoal _playerGoal;

        internal Signal<PlayerGoal> ClaimTapped = new Signal<PlayerGoal>();

        public void Populate(PlayerGoal playerGoal)
        {
            _playerGoal = playerGoal;
            // Clears the old icon first so the previous sprite isn't shown while the new atlas
            // loads.
            Icon.atlas = null;
            Icon.spriteName = null;
            AtlasLoader.Instance.LoadAtlasForSprite(_playerGoal.StaticGoal.HomeIcon, atlas =>
            {
                Icon.atlas = atlas;
                Icon.spriteName =  _playerGoal.StaticGoal.HomeIcon;
            });

            // Stops any refresh loop left from an earlier Populate, so only one loop runs at a
            // time.
            StopAllCoroutines();
            StartCoroutine(RefreshDailyReward());
        }

        /// <summary>
        /// Unity stops coroutines when the object is deactivated, so the refresh loop restarts here
        /// when the view becomes active again. It restarts only once a goal has been set, because
        /// the loop dereferences it.
        /// </summary>
        protected void OnEnable()
        {
            if (_playerGoal != null)
            {
                StopAllCoroutines();
                StartCoroutine(RefreshDailyReward());
            }
        }

        private IEnumerator RefreshDailyReward()
        {
            while (true)
            {
                var canClaim = _playerGoal.IsClaimable();
                if (canClaim)
                {
                    ClaimLabel.gameObject.SetActive(true);
                    CountdownLabel.gameObject.SetActive(false);
                }
                else
                {
                    ClaimLabel.gameObject.SetActive(false);
                    CountdownLabel.gameObject.SetActive(true);
                    var timeRemainingInInterval = _playerGoal.StaticGoal.TimeSpanWithinCurrentRecurringInterval(MmDateTime.Now);
					CountdownLabel.text = DateTimeFormatter.FormatTimeSpan(timeRemainingInInterval, true);
                }

                _claimable = canClaim;

                // Polls ten times a second. The loop never exits on its own and ends only when its
                // coroutine is stopped.
                yield return new WaitForSeconds(0.1f);
            }
        }

        public void OnClaimTapped()
        {
            // Uses the cached flag rather than rechecking the goal at tap time.
            if (_claimable)
                ClaimTapped.Dispatch(_playerGoal);
        }
    }
}
