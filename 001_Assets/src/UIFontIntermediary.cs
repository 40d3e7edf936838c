/*
 * Serialized holder pairing a bitmap font with a material at 1x, 2x and 4x scales, plus two hidden
 * flags; it has no behaviour of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFontIntermediary : MonoBehaviour
{
    [SerializeField]
    public BMFont bmFont1x;
    [SerializeField]
    public Material material1x;

    [SerializeField]
    public BMFont bmFont2x;
    [SerializeField]
    public Material material2x;

    [SerializeField]
    public BMFont bmFont4x;
    [SerializeField]
    public Material material4x;
    
	[HideInInspector]
	[SerializeField]
	public bool ToggleDeletion;
	
    [HideInInspector]
    [SerializeField]
    public bool IncludeInResources;
}
