/*
 * Draws one event entry in the main events list: name, description, time left, progress, rank,
 * claimable count, icon and new marker. While the cell is enabled, a coroutine checks the model
 * once a second. It refreshes the time text and, when the model's state differs from the cached
 * State, updates the state-based parts and raises EventStateChangedSignal for the mediator.
 * Populate sets the cached State, so only later changes raise the signal.
 */
using System.Collections;
using Assets.scripts.mastermind.hol.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.notifications;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.models.notifications;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.main
{
    public class EventsMainCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public UILabel NameLabel;
        [SerializeField]
        public UILabel DescriptionLabel;
        [SerializeField]
        public UILabel LimitedTimeLabel;
        [SerializeField]
        public UILabel GoalsLabel;
        [SerializeField]
        public UILabel RankLabel;
        [SerializeField]
        public UILabel ClaimRewardsLabel;
        [SerializeField]
        public UIButton Button;
        [SerializeField]
        public UISprite Icon;
        [SerializeField]
        public GameObject LockedInfo;
        [SerializeField]
        public GameObject RankInfo;
        [SerializeField]
        public InAppNotificationView NotificationView;
        [SerializeField]  
        public GameObject NewLabel;

        internal IMainEventDisplayModel MainEventModel;
        /// <summary>
        /// The state last applied to the UI; the coroutine compares it with the model to find
        /// changes, and the mediator reads it on tap.
        /// </summary>
        internal MainEventState State;
        /// <summary>
        /// Listened to by EventsMainCellMediator, which forwards it on the global state changed
        /// signal.
        /// </summary>
        internal Signal EventStateChangedSignal = new Signal();

        protected override void Awake()
        {
            base.Awake();
            // The new marker starts hidden until Populate decides to show it.
            NewLabel.SetActive(false);
        }

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            MainEventModel = item as IMainEventDisplayModel;
            NotificationView.Populate(MainEventModel.NumClaimable());
            LimitedTimeLabel.text = MainEventModel.DisplayLimitedTimeText;
            NameLabel.SetKey(MainEventModel.DisplayName);
            DescriptionLabel.SetKey(MainEventModel.Description);
            GoalsLabel.text = MainEventModel.DisplayProgress;
            RankLabel.text = MainEventModel.DisplayRank;

            // An event still marked new fades its label from 1 to 0 with the default timing. An
            // event that only WasNew fades with the extra 1.9f and 0.3f arguments. Any other event
            // hides the label.
            if (InAppNotificationManager.EventsNew.IsNew(MainEventModel))
            {
                NewLabel.SetActive(true);
                TweenUtil.TweenAlpha(NewLabel, 1, 0);
            }
            else if (MainEventModel.WasNew())
            {
                NewLabel.SetActive(true);
                TweenUtil.TweenAlpha(NewLabel, 1, 0, 1.9f, 0.3f);
            }
            else
            {
                NewLabel.SetActive(false);
            }

            // The icon sprite is set in the atlas callback, after the atlas is ready.
            AtlasLoader.Instance.LoadAtlasForSprite(MainEventModel.Icon,
                delegate (UIAtlas atlasName)
                {
                    Icon.atlas = atlasName;
                    Icon.spriteName = MainEventModel.Icon;
                });

            SetStateBasedUI();
        }

        protected void OnEnable()
        {
            // A coroutine is started each time the cell is enabled, and OnDisable stops it, so
            // only one runs at a time.
            StartCoroutine(UpdateTime());
        }

        protected void OnDisable()
        {
            StopAllCoroutines();
        }

        void SetStateBasedUI()
        {
            State = MainEventModel.State;

            // The claim label shows only for Ended, the locked info only for Locked, and the rank
            // info for every state except Locked.
            ClaimRewardsLabel.gameObject.SetActive(State == MainEventState.Ended);
            LockedInfo.SetActive(State == MainEventState.Locked);
            RankInfo.SetActive(State != MainEventState.Locked);
        }

        IEnumerator UpdateTime()
        {
            while (true)
            {
                // Skips work until Populate has given the cell a model.
                if (MainEventModel != null)
                {
                    // The comparison is with the cached State, and SetStateBasedUI updates it, so
                    // one change raises the signal once.
                    if (State != MainEventModel.State)
                    {
                        SetStateBasedUI();
                        EventStateChangedSignal.Dispatch();
                    }

                    LimitedTimeLabel.text = MainEventModel.DisplayLimitedTimeText;
                }
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
