// Stand-in for MeshExploder: exploding a mesh into pieces comes later.
using System;
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
	public GameObject Explode()
	{
		throw new NotImplementedException("MeshExploder.Explode");
	}
}
