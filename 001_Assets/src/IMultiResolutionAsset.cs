/*
 * Contract for an asset with replacements added or removed by scale, and a runtime replacement
 * that can be fetched or cleared.
 */
using UnityEngine;
using System.Collections.Generic;


public interface IMultiResolutionAsset {
	List<ResourceReference> replacementLookup { get; }
	void AddReplacement (float scale, IMultiResolutionAsset replacement);
	void RemoveReplacement (float scale);
	void ClearRuntimeReplacement ();
	Object GetRuntimeReplacement ();
}
