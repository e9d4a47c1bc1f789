// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies, collisions, ray casts and navigation agents.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0
	}

	public class CharacterController : Collider
	{
		public CollisionFlags Move(Vector3 motion)
		{
			throw new NotImplementedException("CharacterController.Move");
		}
	}

	public class Collision
	{
		public Transform transform { get; internal set; }
	}

	public enum ForceMode
	{
		Force = 0
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezeAll = 126
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 angularVelocity { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			throw new NotImplementedException("Rigidbody.AddForce");
		}
	}

	public struct RaycastHit
	{
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			throw new NotImplementedException("Physics.Raycast");
		}
	}

	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}

	public sealed class NavMeshPath
	{
		public NavMeshPathStatus status { get; internal set; }
	}

	public sealed class NavMeshAgent : Behaviour
	{
		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public Vector3 destination { get; set; }

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			throw new NotImplementedException("NavMeshAgent.CalculatePath");
		}
	}

	public sealed class NavMeshObstacle : Behaviour
	{
	}
}
