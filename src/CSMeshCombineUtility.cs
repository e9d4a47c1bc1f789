using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Joins the chosen sub-meshes of several meshes, each moved by its own matrix, into one mesh.
/// </summary>
public class CSMeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>
	/// The result is always a triangle list, so generateStrips changes nothing.
	/// </summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			if (combine.mesh == null)
			{
				continue;
			}
			int offset = vertices.Count;
			foreach (Vector3 vertex in combine.mesh.vertices)
			{
				vertices.Add(combine.transform.MultiplyPoint(vertex));
			}
			// Normals turn with the matrix (true for uniform scales) and are kept unit length;
			// a mesh without normals or uvs gets zeros, so each list stays as long as the vertices.
			Vector3[] meshNormals = combine.mesh.normals;
			Vector2[] meshUvs = combine.mesh.uv;
			for (int i = 0; i < vertices.Count - offset; i++)
			{
				normals.Add(i < meshNormals.Length ? combine.transform.MultiplyVector(meshNormals[i]).normalized : Vector3.zero);
				uvs.Add(i < meshUvs.Length ? meshUvs[i] : Vector2.zero);
			}
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex))
			{
				triangles.Add(index + offset);
			}
		}

		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
