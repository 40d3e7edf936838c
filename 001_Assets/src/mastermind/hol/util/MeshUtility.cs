using System.Collections.Generic;
using System.Linq;
using mastermind.hol.common;
using UnityEngine;

namespace mastermind.hol.util
{
	/// <summary>
	/// Puts a figure's equipment meshes onto its body: every skinned mesh of each equipment model
	/// is merged into the body's one skinned renderer, so the figure is drawn as a single mesh.
	/// </summary>
	public static class MeshUtility
	{
		/// <summary>
		/// One piece of equipment: the loaded model (a GameObject with skinned meshes) and its
		/// loaded texture.
		/// </summary>
		public class SkinnedMeshPackage
		{
			public ILoadedAsset model;
			public ILoadedAsset texture;
		}

		/// <summary>
		/// Appends the vertices, normals, uvs and triangles of every package's skinned meshes to
		/// the body mesh of renderer, which gets the combined mesh. Without a renderer one is added
		/// to root.
		/// </summary>
		public static void ConstructCombinedSkin(List<SkinnedMeshPackage> packages, Transform root, ref SkinnedMeshRenderer renderer)
		{
			if (renderer == null)
			{
				renderer = root.gameObject.AddComponent<SkinnedMeshRenderer>();
			}
			var vertices = new List<Vector3>();
			var normals = new List<Vector3>();
			var uvs = new List<Vector2>();
			var triangles = new List<int>();
			Append(renderer.sharedMesh, vertices, normals, uvs, triangles);

			foreach (SkinnedMeshPackage package in packages)
			{
				var model = package.model != null ? package.model.AssetByType(typeof(GameObject)) as GameObject : null;
				if (model == null)
				{
					continue;
				}
				foreach (SkinnedMeshRenderer part in model.GetComponentsInChildren<SkinnedMeshRenderer>(true))
				{
					Append(part.sharedMesh, vertices, normals, uvs, triangles);
				}
			}

			var combined = new Mesh();
			combined.name = root.name + "_combined";
			combined.vertices = vertices.ToArray();
			if (normals.Count == vertices.Count)
			{
				combined.normals = normals.ToArray();
			}
			if (uvs.Count == vertices.Count)
			{
				combined.uv = uvs.ToArray();
			}
			combined.triangles = triangles.ToArray();
			renderer.sharedMesh = combined;
		}

		private static void Append(Mesh mesh, List<Vector3> vertices, List<Vector3> normals, List<Vector2> uvs, List<int> triangles)
		{
			if (mesh == null)
			{
				return;
			}
			int offset = vertices.Count;
			Vector3[] meshVertices = mesh.vertices;
			vertices.AddRange(meshVertices);
			Vector3[] meshNormals = mesh.normals;
			normals.AddRange(meshNormals.Length == meshVertices.Length ? meshNormals : new Vector3[meshVertices.Length]);
			Vector2[] meshUvs = mesh.uv;
			uvs.AddRange(meshUvs.Length == meshVertices.Length ? meshUvs : new Vector2[meshVertices.Length]);
			triangles.AddRange(mesh.triangles.Select(x => x + offset));
		}
	}
}
