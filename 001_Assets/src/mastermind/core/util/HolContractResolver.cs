using Newtonsoft.Json.Serialization;

namespace mastermind.core.util
{
	/// <summary>
	/// Maps members to the server's JSON names: the snake_case of the member name
	/// ("RetryRequest" is "retry_request"). Names given with [JsonProperty] stay as they are.
	/// </summary>
	public class HolContractResolver : DefaultContractResolver
	{
		protected override string ResolvePropertyName(string propertyName)
		{
			return propertyName.TitleCaseToKey();
		}

		protected override string ResolveDictionaryKey(string dictionaryKey)
		{
			return dictionaryKey;
		}
	}
}
