/*
 * Sends each event to every tracker in a fixed list, in list order, each call inside its own try
 * so one failure is logged with the tracker's type name and the rest still run. Neither method
 * rethrows a tracker's exception.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.iap.models;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.util
{
    /// <summary>
    /// Tells every analytics service (Adjust, Facebook) about an event. A service that fails is
    /// logged and does not keep the others from hearing of it.
    /// </summary>
    public static class Tracking
    {
        /// <summary>
        /// Built once when the class initializes and never changed afterwards; this order is the
        /// order in which trackers hear each event.
        /// </summary>
        private static readonly List<ITracker> Trackers = new List<ITracker>
        {
            new MMAdjustTracker(),
            new MMFacebookTracker(),
        };

        public static void TrackLevel(int levelAchieved)
        {
            foreach (var tracker in Trackers)
            {
                try
                {
                    tracker.TrackLevel(levelAchieved);
                }
                catch (Exception e)
                {
                    Logger.Error("Tracking: {0} failed to track level {1}: {2}", tracker.GetType().Name, levelAchieved, e);
                }
            }
        }

        public static void TrackPurchase(IIapProduct iapProduct)
        {
            foreach (var tracker in Trackers)
            {
                try
                {
                    tracker.TrackPurchase(iapProduct);
                }
                catch (Exception e)
                {
                    // The product id is read null-safely only for the log line; a null product is
                    // still passed to every tracker.
                    Logger.Error("Tracking: {0} failed to track purchase {1}: {2}", tracker.GetType().Name, iapProduct != null ? iapProduct.ProductId : null, e);
                }
            }
        }
    }
}
