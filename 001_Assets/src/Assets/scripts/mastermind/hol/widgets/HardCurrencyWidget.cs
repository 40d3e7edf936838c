/*
 * Hard currency counter that uses the base animated count and also carries an in-app notification
 * view, which its mediator registers.
 */
using Assets.scripts.mastermind.hol.notifications;
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.widgets
{
    public class HardCurrencyWidget : AbstractPlayerResourceWidget
    {
        [UnityEngine.SerializeField]
        public InAppNotificationView InAppNotificationView;

        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.Player.HardCurrency;
        }
    }
}
