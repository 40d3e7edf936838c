/*
 * Holds the arguments for one request coroutine: URL, timeout, pause, request type, type parameter
 * and request state. The constructor sets them, and they stay public and writable.
 */
using System;

namespace PubNubMessaging.Core
{
	internal class CoroutineParams<T>
	{
        public CoroutineParams(string url, int timeout, int pause, CurrentRequestType crt, Type typeParameterType, RequestState<T> requestState)
        {
            this.url = url;
            this.timeout = timeout;
            this.pause = pause;
            this.crt = crt;
            this.typeParameterType = typeParameterType;
            this.requestState = requestState;
		}

		public string url;
		public int timeout;
		public int pause;
		public CurrentRequestType crt;
		public Type typeParameterType;
		public RequestState<T> requestState;
	}
}
