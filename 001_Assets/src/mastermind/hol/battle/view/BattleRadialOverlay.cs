/*
 * Builds a translucent black pie mesh covering Percent of a full circle of the given Radius, as a
 * sweep overlay. Changing Percent or Radius rebuilds the mesh; equal values do nothing. The arc
 * always ends at the top and grows counter-clockwise from there as Percent rises.
 */
using UnityEngine;

namespace mastermind.hol.battle.view
{
    public class BattleRadialOverlay : MonoBehaviour
    {
        /// <summary>
        /// Each slice is one triangle with three vertices of its own, so the mesh has 300 vertices
        /// and 300 indices.
        /// </summary>
        private const int NumSlices = 100;

        private float _rotationOffset;
        private float _percent;
        private float _radius;

        private Mesh mesh;
        private Vector3[] vertices = new Vector3[3 * NumSlices];
        private Vector3[] normals = new Vector3[3 * NumSlices];
        private Vector2[] uvs = new Vector2[3 * NumSlices];
        private int[] triangles = new int[3 * NumSlices];
        /// <summary>
        /// One more rim point than slices, because slice i uses points i and i + 1.
        /// </summary>
        private float[] x = new float[NumSlices + 1];
        private float[] y = new float[NumSlices + 1];
        private static readonly Vector3 Normal = new Vector3(0f,0f,-1f);

        public float Percent
        {
            get
            {
                return _percent;
            }
            set
            {
                if (_percent != value)
                {
                    _percent = value;
                    // The arc runs from the offset over Percent × 360 degrees, so it always ends
                    // at 90 degrees: 0.25 gives 0.75 × 360 + 90 = 360, and 360 + 90 = 450, the
                    // top.
                    _rotationOffset = (1.0f - _percent) * 360.0f + 90.0f;
                    Render();
                }
            }
        }

        public float Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                if (_radius != value)
                {
                    _radius = value;     
                    Render();
                }
            }
        }

        private void Awake()
        {
            // Fill color
            var color = new Color(0f, 0f, 0f, 0.7f);
            // Reading renderer.material gives this object its own material copy, so the 0.7 alpha
            // black does not change other overlays.
            renderer.material.color = color;

            // Percent 0 puts every rim point at the same spot, so the first render draws nothing.
            _percent = 0f;
            _rotationOffset = (1.0f - _percent) * 360.0f + 90.0f;
            Render();
        }

        private void Render()
        {
            float rotationRadians = _rotationOffset / 360.0f * 2.0f * Mathf.PI;
            for (int i = 0; i <= NumSlices; i++)
            {
                // Slice steps are Percent × 2π / 100 radians; at 0.5 each step is π/100 and the
                // 100 slices cover half the circle.
                float angle = i * _percent * 2.0f * Mathf.PI / NumSlices;

                x[i] = Mathf.Cos(angle + rotationRadians) * Radius;
                y[i] = Mathf.Sin(angle + rotationRadians) * Radius;
            }

            for (int i = 0; i < NumSlices; i++)
            {
                vertices[i * 3] = new Vector3(0, 0, 0);
                vertices[i * 3 + 1] = new Vector3(x[i], y[i], 0);
                vertices[i * 3 + 2] = new Vector3(x[i + 1], y[i + 1], 0);

                normals[i * 3] = Normal;
                normals[i * 3 + 1] = Normal;
                normals[i * 3 + 2] = Normal;

                uvs[i * 3] = new Vector2(0, 0);
                // UVs reuse the raw x and y, so texture coordinates scale with Radius.
                uvs[i * 3 + 1] = new Vector2(x[i], y[i]);
                uvs[i * 3 + 2] = new Vector2(x[i + 1], y[i + 1]);

                triangles[i * 3] = i * 3;
                triangles[i * 3 + 1] = i * 3 + 1;
                triangles[i * 3 + 2] = i * 3 + 2;
            }

            // The MeshFilter's mesh is read once, on the first render.
            if (mesh == null)
            {
                mesh = GetComponent<MeshFilter>().mesh;
            }

            // Clearing before the new arrays are assigned keeps the old index data from meeting
            // the new vertices.
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.uv = uvs;
            mesh.triangles = triangles;
        }
    }
}
