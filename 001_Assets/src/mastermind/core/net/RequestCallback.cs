using System.Collections.Generic;

namespace mastermind.core.net
{
	/// <summary>
	/// The end of an HTTP request: whether it succeeded, the response headers and the body.
	/// </summary>
	public delegate void RequestCallback(bool success, Dictionary<string, string> responseHeaders, byte[] response);
}
