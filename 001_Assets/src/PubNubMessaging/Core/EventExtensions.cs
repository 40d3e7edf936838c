/*
 * Raises EventHandler events only when handlers exist. It also defines event args that carry a
 * request's message, state, error and timeout flags, and request type.
 */
using System;

namespace PubNubMessaging.Core
{
    internal static class EventExtensions
    {
        public static void Raise<T>(this EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            // An event with no subscribers is skipped instead of throwing.
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }

    internal class CustomEventArgs<T> : EventArgs
    {
        internal string Message;
        internal RequestState<T> PubnubRequestState;
        internal bool IsError;
        internal bool IsTimeout;
        internal CurrentRequestType CurrRequestType;
    }
}
