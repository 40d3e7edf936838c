/*
 * Draws a flat wire grid with immediate-mode GL lines after the camera renders, using a blended
 * line material built on first use; drawing is skipped when showLines or the debug grid toggle is
 * off.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.hol.util
{
	/// <summary>
	/// Simple line-grid drawn using GL class
	/// </summary>
	public class GridLines : MonoBehaviour
	{
		public int gridSizeX;
		public int gridSizeY;
		public int gridSizeZ;
		public float step;
		public float startX;
		public float startY;
		public float startZ;
		public Color mainColor = new Color(1f, 1f, 1f, 1f);
		public bool showLines = true;
		private float _offsetY;
		private Material _lineMaterial;
		// Set up variables
		void Start()
		{
			// Overrides inspector values: one layer at height 0 spanning -25 to 25 on X and Z.
			gridSizeX = 50;
			gridSizeY = 0;
			gridSizeZ = 50;
			startX = -25;
			startY = 0;
			startZ = -25;
			step = 1f;
		}

		void CreateLineMaterial()
		{
			if (!_lineMaterial)
			{
				_lineMaterial = new Material("Shader \"Lines/Colored Blended\" {SubShader { Pass { " + "    Blend SrcAlpha OneMinusSrcAlpha " + "    ZWrite Off Cull Off Fog { Mode Off } " + "    BindChannels {" + "      Bind \"vertex\", vertex Bind \"color\", color }} } }");
				// Hide flags keep the material out of the hierarchy and out of saved scenes.
				_lineMaterial.hideFlags = HideFlags.HideAndDontSave;
				_lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
			}
		}

		void Update()
		{
		}
		// To show the lines in the game window when it is running
		void OnPostRender()
		{
			// Used without a null check, so the main camera needs a UIDebugControls component.
			var ui = Camera.main.GetComponent<UIDebugControls>();

			if (!showLines || !ui.enableGrid)
			{
				return;
			}
			CreateLineMaterial();
			// set the current material
			_lineMaterial.SetPass(0);
			GL.Begin(GL.LINES);
			GL.Color(mainColor);
			// With the Start values the outer loop runs once and each inner loop emits 51 lines,
			// one per unit.
			for (var yv = 0f; yv <= gridSizeY; yv += step)
			{
				//Y lines
				for (var zv = 0f; zv <= gridSizeZ; zv += step)
				{
					GL.Vertex3(startX, yv + _offsetY, startZ + zv); // Start x,y,z
					GL.Vertex3(startX + gridSizeX, yv + _offsetY, startZ + zv); // End x,y,z
				}
				//x lines
				for (var xv = 0f; xv <= gridSizeX; xv += step)
				{
					GL.Vertex3(startX + xv, yv + _offsetY, startZ);
					GL.Vertex3(startX + xv, yv + _offsetY, startZ + gridSizeZ);
				}
			}
			GL.End();
		}
	}
}
