/*
 * Draws three debug toggles in a column near the right screen edge and keeps their states in the
 * public enable flags, which each OnGUI pass rewrites with the toggle's current value.
 */
using UnityEngine;

public class UIDebugControls : MonoBehaviour
{
	public bool enableCharacterInfo = true;
	public bool enableGrid = true;
	public bool enableDamage = true;

	public int toggleWidth = 100;
	public int toggleHeight = 30;

	private Rect _damageRect;
	private Rect _gridRect;
	private Rect _characterRect;

	void Start()
	{
		// Positions are computed only once in Start, so a later screen resize does not move the
		// toggles.
		int x = Screen.width - 100;
		int y = 10;
		
		_gridRect =  new Rect(x, y, 100, 30);
		
		y += toggleHeight;
		
		_characterRect =  new Rect(x, y, toggleWidth, toggleHeight);
		
		y += toggleHeight;
		
		_damageRect =  new Rect(x, y, toggleWidth, toggleHeight);
	}

	void Update()
	{
	
	}

	void OnGUI()
	{
		enableGrid = GUI.Toggle(_gridRect, enableGrid, "Draw Grid");
		enableCharacterInfo = GUI.Toggle(_characterRect, enableCharacterInfo, "Char Info");
		enableDamage = GUI.Toggle(_damageRect, enableDamage, "Damage Info");
	}
}
