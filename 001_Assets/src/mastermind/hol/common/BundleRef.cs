/*
 * JSON model of a bundle: its asset key, expected MD5, bundle path and the asset files inside it.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace mastermind.hol.common
{
	public class BundleRef
	{
		public BundleRef()
		{
		}

		[ JsonProperty( "asset_key" ) ]
		public string AssetKey { get; set; }

		[ JsonProperty( "md5" ) ]
		public string Md5 { get; set; }

		[ JsonProperty( "files" ) ]
		public List< AssetRef > Files { get; set; }

		[ JsonProperty( "bundle_path" ) ]
		public string BundlePath { get; set; }
	}
}
