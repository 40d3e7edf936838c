using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.net
{
	/// <summary>
	/// The envelope of every game server answer:
	/// {"client_type": "command_response", "id": "...", "success": true, "error": null,
	///  "retry_request": false, "result_objects": [ {"client_type": "player", ...}, ... ]}.
	/// Each result object becomes the model class its client_type names.
	/// </summary>
	public class CommandResponse : RemoteModel
	{
		public string Id { get; set; }

		public bool Success { get; set; }

		/// <summary>
		/// The server's error code when Success is false, e.g. "not enough energy".
		/// </summary>
		public string Error { get; set; }

		/// <summary>
		/// Asks the client to send the same request again.
		/// </summary>
		public bool RetryRequest { get; set; }

		public List<IRemoteModel> ResultObjects { get; set; }
	}
}
