using Assets.scripts.mastermind.hol.iap.models;

namespace Assets.scripts.mastermind.hol.util
{
    /// <summary>
    /// An analytics service that is told about level-ups and purchases.
    /// </summary>
    public interface ITracker
    {
        void TrackLevel(int levelAchieved);
        void TrackPurchase(IIapProduct iapProduct);
    }
}
