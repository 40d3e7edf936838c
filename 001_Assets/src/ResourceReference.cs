/*
 * Picks from a list of resource references the one whose scale lies nearest the screen scale
 * (NGUITools.Scale capped at MaxScale) and loads its path with Resources.Load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;

[Serializable]
public class ResourceReference
{
    [SerializeField]
    public string path;

    [SerializeField]
    public float scale;

    public static float MaxScale = float.MaxValue;

    public static string GetPath(UnityEngine.Object o)
    {
        return null;
    }

    public static T GetResource<T>(List<ResourceReference> replacementLookup) where T : UnityEngine.Object
    {
        // Null or empty lists give null, which also keeps ResourceReferenceForScale from calling
        // Last() on an empty list.
        if (replacementLookup != null && replacementLookup.Count > 0)
        {
            ResourceReference bestCandidate = ResourceReferenceForScale(replacementLookup);

            return Resources.Load<T>(bestCandidate.path);
        }
        else
        {
            return null;
        }
    }

    public static ResourceReference ResourceReferenceForScale(List<ResourceReference> replacementLookup)
    {
        float screenScale = Math.Min(NGUITools.Scale, MaxScale);
        // Starting at float.MaxValue lets any finite scale win the first comparison.
        float bestMatch = float.MaxValue;
        ResourceReference bestCandidate = null;
        foreach (var res in replacementLookup)
        {
            // Strict less-than keeps the earlier entry on ties: screen scale 1.5 with scales 1
            // then 2 picks 1.
            if (Math.Abs(screenScale - res.scale) < Math.Abs(screenScale - bestMatch))
            {
                bestMatch = res.scale;
                bestCandidate = res;
            }
        }

        // Reached only when no entry beat the start value, such as NaN scales.
        if (bestCandidate == null)
        {
            bestCandidate = replacementLookup.Last();
            Logger.Error("Defaulting to ResourceReference = scale: {0}, path: {1} for screenScale: {2}", bestCandidate.scale, bestCandidate.path, screenScale);
        }

        return bestCandidate;
    }
}
