/*
 * Shows a notification count on a label and hides its own object when the count is not positive.
 * It follows an optional IInAppNotification model through the model's CountChanged event and reads
 * Count on each change. Without a model it redisplays the last count given to Populate.
 */
using mastermind.hol.gamedata.models.notifications;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.notifications
{
    public class InAppNotificationView : MonoBehaviour
    {

        [SerializeField]
        public UILabel Label;

        protected void Start()
        {
            OnCountChanged();
        }

        protected void OnDestroy()
        {
            RemoveListeners();
        }

        IInAppNotification Model;

        private void AddListeners()
        {
            if (Model != null) Model.CountChanged += OnCountChanged;
        }
        private void RemoveListeners()
        {
            if (Model != null) Model.CountChanged -= OnCountChanged;
        }

        public void RegisterInAppNotification(IInAppNotification model)
        {
            // Unsubscribing from the previous model first keeps at most one subscription, even
            // when the same model is registered twice.
            RemoveListeners();
            Model = model;
            AddListeners();
            OnCountChanged();
        }

        int _count = 0;
        public void Populate(int count)
        {
            _count = count;
            Label.text = count.ToString();
            // A count of 0 shows "0" but hides the object; a count of 5 shows "5" and activates
            // it.
            gameObject.SetActive(count > 0);
        }

        private void OnCountChanged(object sender = null, IanEventArgs e = null)
        {
            Populate(Model != null ? Model.Count : _count );
        }

        public void UnRegisterInAppNotification()
        {
            RemoveListeners();
        }
    }
}
