/*
 * Shows one town node that places itself at a map position and shows a lock with the required
 * level while the player is below it. It can also show a tutorial arrow and an in-app notification
 * badge. Populate sets the position and gates, Start subscribes to player changes so the lock and
 * label refresh, and Update re-evaluates the arrow and moves the badge every frame. OnDestroy
 * removes the subscription and unregisters the notification.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.notifications;
using Assets.scripts.mastermind.hol.notifications;
using Assets.scripts.mastermind.hol.worldmap.common;
using System;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.town
{
    /// <summary>
    /// Displays a node on a TownNodeContainer
    /// </summary>
    public class TownNodeView : WorldMapNodeView
    {
        public const string Prefab = "scenes/town/TownNodeView";

        [SerializeField]
        public InAppNotificationView InAppNotificationView;
        [SerializeField]
        public UILabel LockLabel;
        [SerializeField]
        public GameObject LockContainer;
        [SerializeField]
        public GameObject Arrow;

        /// <summary>
        /// Null until Populate runs; it is returned as MapPosition to the base node view.
        /// </summary>
        private MMVector3? _position;
        private int _minPlayerLevel;
        private Func<bool> _arrowCheck = null;
        /// <summary>
        /// When set, its result replaces the localization key on each level refresh.
        /// </summary>
        private Func<string> _labelFunc = null;

        protected override MMVector3? MapPosition
        {
            get
            {
                return _position;
            }
        }

        protected override void Start()
        {
            base.Start();
            RemoteDataModel.Instance.PlayerChanged += OnPlayerChanged;
        }

        protected override void OnDestroy()
        {
            InAppNotificationView.UnRegisterInAppNotification();
            RemoteDataModel.Instance.PlayerChanged -= OnPlayerChanged;
            base.OnDestroy();
        }

        public void Populate(string localizationKey, MMVector3 position, IInAppNotification notification, int minPlayerLevel, Func<string> labelFunc = null)
        {
            Label.SetKey(localizationKey);
            _labelFunc = labelFunc;
            // No badge is registered for a null notification.
            if (notification != null)
            {
                InAppNotificationView.RegisterInAppNotification(notification);
            }

            _minPlayerLevel = minPlayerLevel;
            _position = position;
            UpdateLevelLabel();

            // The arrow starts hidden; Update turns it on only if SetArrowActive supplied a check
            // that returns true.
            Arrow.SetActive(false);
        }

        public void SetArrowActive(Func<bool> arrowCheck)
        {
            _arrowCheck = arrowCheck;
        }

        protected override void Update()
        {
            base.Update();

            Arrow.SetActive(_arrowCheck != null && _arrowCheck());

            // Keeps the badge to the right of the label's centre at half the label width plus 12,
            // so a width of 100 gives an x of 62; y and z are left as they were.
            InAppNotificationView.transform.localPosition = new Vector3(Label.width * 0.5f + 12, InAppNotificationView.transform.localPosition.y, InAppNotificationView.transform.localPosition.z);
        }

        private void UpdateLevelLabel()
        {
            // With no loaded player the level counts as 1, so any minimum above 1 shows the lock;
            // for example, a minimum of 10 at level 5 shows the lock with the formatted 10.
            var playerLevel = RemoteDataModel.Instance.Player != null ? RemoteDataModel.Instance.Player.Level : 1;

            if (_minPlayerLevel > playerLevel)
            {
                LockContainer.SetActive(true);
                LockLabel.text = NumberFormatter.Format(_minPlayerLevel);
            }
            else
            {
                LockContainer.SetActive(false);
            }

            if (_labelFunc != null)
            {
                Label.SetKey(_labelFunc());
            }
        }

        private void OnPlayerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateLevelLabel();
        }
    }
}
