/*
 * Describes the JSON shape of an asset manifest: a list of bundle references under "bundles" and a
 * string-to-string map under "atlas_lookup". Json.NET fills both through their public setters.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace mastermind.hol.common
{
	public class AssetManifest
	{
		public AssetManifest()
		{
		}
		
		[JsonProperty("bundles")]
		public List<BundleRef> Bundles { get; set; }

		[JsonProperty("atlas_lookup")]
		public Dictionary<string, string> AtlasLookup { get; set; }
    }
}
