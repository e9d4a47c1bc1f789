// Stand-in for MeshExploder: Explode() leaves in the object's place a copy whose mesh is split into
// loose triangles that fly apart from its centre and is removed when their time is up; the
// exploded object itself is left as it is (the caller hides it).
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
	public float minSpeed = 1f;
	public float maxSpeed = 5f;
	public float fadeTime = 1f;

	public GameObject Explode()
	{
		GameObject exploded = new GameObject(name + " (Exploded)");
		exploded.transform.position = transform.position;
		exploded.transform.rotation = transform.rotation;
		exploded.transform.localScale = transform.lossyScale;
		exploded.layer = gameObject.layer;
		if (renderer != null)
		{
			exploded.AddComponent<MeshRenderer>().material = renderer.material;
		}
		MeshFilter filter = GetComponent<MeshFilter>();
		ExplodedPieces pieces = exploded.AddComponent<ExplodedPieces>();
		pieces.m_Life = fadeTime;
		if (filter != null && filter.mesh != null)
		{
			Vector3[] vertices = filter.mesh.vertices;
			int[] triangles = filter.mesh.triangles;
			Vector3[] loose = new Vector3[triangles.Length];
			pieces.m_Velocities = new Vector3[triangles.Length];
			int[] indices = new int[triangles.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 centre = (vertices[triangles[i]] + vertices[triangles[i + 1]] + vertices[triangles[i + 2]]) * (1f / 3f);
				Vector3 velocity = (centre.magnitude > 0f ? centre.normalized : Vector3.up) * Random.Range(minSpeed, maxSpeed);
				for (int k = i; k < i + 3; k++)
				{
					loose[k] = vertices[triangles[k]];
					pieces.m_Velocities[k] = velocity;
					indices[k] = k;
				}
			}
			Mesh mesh = new Mesh();
			mesh.name = filter.mesh.name + " (Exploded)";
			mesh.vertices = loose;
			mesh.triangles = indices;
			exploded.AddComponent<MeshFilter>().mesh = mesh;
		}
		return exploded;
	}
}

// The loose triangles move on at their speeds until the life is spent, then the object goes.
internal class ExplodedPieces : MonoBehaviour
{
	internal float m_Life;
	internal Vector3[] m_Velocities = new Vector3[0];

	void Update()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter != null)
		{
			Vector3[] vertices = filter.mesh.vertices;
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] += m_Velocities[i] * Time.deltaTime;
			}
			filter.mesh.vertices = vertices;
		}
		m_Life -= Time.deltaTime;
		if (m_Life <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
