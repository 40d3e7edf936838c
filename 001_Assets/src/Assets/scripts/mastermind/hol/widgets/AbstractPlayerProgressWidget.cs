/*
 * Adds a progress bar to a resource widget. While enabled and while a player exists, a coroutine
 * writes "count/total" to the label and the ratio to the bar once a second, and subclasses supply
 * both numbers.
 */
using System;
using System.Collections;
using Assets.scripts.mastermind.hol.common.view;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.widgets
{
    public abstract class AbstractPlayerProgressWidget : AbstractPlayerResourceWidget
    {
        [SerializeField]
        public HolProgressBar ProgressBar;

        protected abstract long GetResourceTotal();

        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(UpdateBar());
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            StopAllCoroutines();
        }

        /// <summary>
        /// Left empty so the base class never sets the label or starts its count animation; the
        /// coroutine owns the label.
        /// </summary>
        protected override void UpdateCount()
        {
        }

        private IEnumerator UpdateBar()
        {
            while (RemoteDataModel.Instance.Player != null)
            {
                var count = Convert.ToInt32(GetResourceCount());
                var total = Convert.ToInt32(GetResourceTotal());
                Label.text = string.Format("{0}/{1}", count, total);
                ProgressBar.SetPercent(count / (float) total);
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
