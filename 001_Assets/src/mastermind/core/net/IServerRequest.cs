using System.Collections.Generic;

namespace mastermind.core.net
{
	/// <summary>
	/// Sends one HTTP request: a POST of postBytes with the given headers, or a GET when postBytes
	/// is null. The callback gets success, the response headers and the body.
	/// </summary>
	public interface IServerRequest
	{
		void StartRequest(string url, RequestCallback callback, Dictionary<string, string> requestHeaders, byte[] postBytes, ProgressCallback progressCallback = null);
	}
}
