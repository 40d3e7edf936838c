/*
 * Base for widgets that show one player resource. Enabling the widget shows or hides the plus
 * button, subscribes to changes and reads the count, and Update then walks the shown number toward
 * the new value one step per frame. Subclasses supply GetResourceCount and may swap the event they
 * listen to.
 */
using System;
using System.ComponentModel;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.widgets
{
    public abstract class AbstractPlayerResourceWidget : View
    {
        [SerializeField]
        public UIButton PlusButton;

        [SerializeField]
        public UILabel Label;

        [SerializeField]
        public bool DisableButton;

        protected bool Animate = true;

        /// <summary>
        /// -1 marks that nothing has been shown yet, so the first reading is shown at once instead
        /// of being counted up to.
        /// </summary>
        protected long _count = -1L;
        protected long _target = -1L;

        protected virtual void OnEnable()
        {
            PlusButton.enabled = !DisableButton;
            PlusButton.tweenTarget.gameObject.SetActive(!DisableButton);
            AddListeners();
            UpdateCount();
        }

        protected virtual void OnDisable()
        {
            RemoveListeners();
        }

        protected virtual void AddListeners()
        {
            RemoteDataModel.Instance.PlayerChanged += UpdateCount;
        }

        protected virtual void RemoveListeners()
        {
            RemoteDataModel.Instance.PlayerChanged -= UpdateCount;
        }

        /// <summary>
        /// Matches the PlayerChanged handler signature and forwards to the virtual overload.
        /// </summary>
        protected void UpdateCount(object sender, PropertyChangedEventArgs e)
        {
            UpdateCount();
        }

        protected abstract long GetResourceCount();

        protected virtual void UpdateCount()
        {
            var resourceCount = GetResourceCount();
            _target = resourceCount;

            if (_count == -1L || !Animate)
            {
                _count = resourceCount;
                Label.text = NumberFormatter.Format(_count);
            }
        }

        protected override void Update()
        {
            base.Update();
            if (_count != _target)
            {
                // Steps shrink as the gap closes: going from 0 to 100 the number shows 50, 75,
                // then steps of 3 up to 90, then steps of 1 up to 100.
                var diff = _target - _count;
                if (Math.Abs(diff) > 30)
                {
                    _count += diff/2;
                }
                else if(Math.Abs(diff) > 10)
                {
                    _count += 3 * Math.Sign(diff);
                }
                else
                {
                    _count += Math.Sign(diff);
                }

                Label.text = NumberFormatter.Format(_count);
            }
        }
    }
}
