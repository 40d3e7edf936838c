namespace mastermind.core.util
{
	/// <summary>
	/// One game server the client can talk to. Group names the asset folder of that environment
	/// ("qa", "prod" ...), Url is the base that endpoints are appended to.
	/// </summary>
	public class ServerConfig
	{
		public string Name { get; set; }
		public string Url { get; set; }
		public string Group { get; set; }
	}
}
