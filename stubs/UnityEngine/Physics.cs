// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies, collisions, ray casts and navigation agents.
// Each frame, before Update, agents walk, rigidbodies move under their forces and gravity, and the colliders whose
// turned boxes overlap get their trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The box the collider takes up, in its object's local space.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		// The axis-aligned box in the world around the local box.
		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 center, size;
			LocalBox(out center, out size);
			Matrix4x4 m = transform.localToWorldMatrix;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = m.MultiplyPoint3x4(center + new Vector3(((i & 1) - 0.5f) * size.x, (((i >> 1) & 1) - 0.5f) * size.y, (((i >> 2) & 1) - 0.5f) * size.z));
				min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
				max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
			}
		}

		// Whether the two boxes, turned as their objects are, share a point: no face normal of either and no cross of
		// their edges parts their shadows.
		internal bool Overlaps(Collider other)
		{
			Vector3 a, b;
			Vector3[] ea = WorldAxes(out a), eb = other.WorldAxes(out b);
			List<Vector3> normals = new List<Vector3>(ea);
			normals.AddRange(eb);
			foreach (Vector3 u in ea)
			{
				foreach (Vector3 v in eb)
				{
					Vector3 n = Vector3.Cross(u, v);
					if (n.magnitude > 1e-4f * u.magnitude * v.magnitude)
					{
						normals.Add(n);
					}
				}
			}
			foreach (Vector3 n in normals)
			{
				float reach = 0f;
				foreach (Vector3 e in ea)
				{
					reach += Math.Abs(Vector3.Dot(e, n));
				}
				foreach (Vector3 e in eb)
				{
					reach += Math.Abs(Vector3.Dot(e, n));
				}
				if (Math.Abs(Vector3.Dot(b - a, n)) > reach)
				{
					return false;
				}
			}
			return true;
		}

		// The box's centre in the world and its three half edges.
		private Vector3[] WorldAxes(out Vector3 center)
		{
			Vector3 c, size;
			LocalBox(out c, out size);
			Matrix4x4 m = transform.localToWorldMatrix;
			center = m.MultiplyPoint3x4(c);
			return new[] { m.MultiplyVector(new Vector3(size.x / 2f, 0f, 0f)), m.MultiplyVector(new Vector3(0f, size.y / 2f, 0f)), m.MultiplyVector(new Vector3(0f, 0f, size.z / 2f)) };
		}

		// The rigidbody (or character controller) the collider moves with: on its object or above it.
		internal Component Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Component body = t.GetComponent<Rigidbody>();
					if (body != null || (body = t.GetComponent<CharacterController>()) != null)
					{
						return body;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = size;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = Vector3.zero;
			s = Vector3.one * (radius * 2f);
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = Vector3.zero;
			s = new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
		}
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Below = 4
	}

	public class CharacterController : Collider
	{
		internal Vector3 m_Center;
		internal float m_Radius = 0.5f;
		internal float m_Height = 2f;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = m_Center;
			s = new Vector3(m_Radius * 2f, Math.Max(m_Height, m_Radius * 2f), m_Radius * 2f);
		}

		// Moves by the motion; it stands on the ground (a collider that is no trigger under it) instead of sinking in.
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			Vector3 min, max;
			WorldBounds(out min, out max);
			foreach (Collider other in Physics.Colliders())
			{
				Vector3 otherMin, otherMax;
				if (other.isTrigger || other.Body == this || other.Body == Body)
				{
					continue;
				}
				other.WorldBounds(out otherMin, out otherMax);
				if (motion.y <= 0f && Physics.Overlap(min, max, otherMin, otherMax) && min.y < otherMax.y && max.y > otherMax.y && otherMax.y - min.y <= NavMeshAgent.k_StepHeight)
				{
					transform.position = transform.position + new Vector3(0f, otherMax.y - min.y, 0f);
					return CollisionFlags.Below;
				}
			}
			return CollisionFlags.None;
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
		internal Vector3 m_Velocity;
		internal float m_Mass = 1f;

		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 angularVelocity { get; set; }

		// A force acts over one physics step: the speed changes by force / mass * step.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			m_Velocity = m_Velocity + force * ((float)Time.k_Step / m_Mass);
		}

		// Moved by physics (not kinematic); a frozen one stays where it is but still collides.
		internal bool Dynamic { get { return !isKinematic; } }
		internal bool Frozen { get { return (constraints & RigidbodyConstraints.FreezeAll) == RigidbodyConstraints.FreezeAll; } }
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal float m_Distance;
	}

	public static class Physics
	{
		private static readonly Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
		// The pairs of colliders touching after the last step (a pair of bodies for collisions).
		private static HashSet<(Object, Object)> s_Touching = new HashSet<(Object, Object)>();

		// The nearest collider in the mask whose bounds the ray enters within the distance; one the ray starts inside is
		// passed by, and so are triggers (the project does not let rays hit triggers).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			hitInfo.m_Distance = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger)
				{
					continue;
				}
				Vector3 min, max;
				c.WorldBounds(out min, out max);
				float enter;
				if (Enters(ray, min, max, out enter) && enter <= distance && enter < hitInfo.m_Distance)
				{
					hitInfo.m_Collider = c;
					hitInfo.m_Distance = enter;
					hitInfo.m_Point = ray.GetPoint(enter);
				}
			}
			return hitInfo.m_Collider != null;
		}

		// Slabs: the distance at which the ray enters the box, if it starts outside it and meets it ahead.
		private static bool Enters(Ray ray, Vector3 min, Vector3 max, out float enter)
		{
			float near = float.MinValue, far = float.MaxValue;
			float[] o = { ray.m_Origin.x, ray.m_Origin.y, ray.m_Origin.z };
			float[] d = { ray.m_Direction.x, ray.m_Direction.y, ray.m_Direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						enter = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			enter = near;
			return near > 0f && near <= far;
		}

		internal static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
		{
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		// The enabled colliders of the active objects in the scene.
		internal static List<Collider> Colliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in GameObject.All())
			{
				if (!go.activeInHierarchy || go.m_IsAsset)
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					Collider collider = c as Collider;
					if (collider != null && collider.enabled && !collider.m_Destroyed)
					{
						found.Add(collider);
					}
				}
			}
			return found;
		}

		// One step: agents, then bodies, then the messages of what touches (boxes as turned). A pair needs a body on
		// one side and not the same body on both; a trigger on either side makes trigger messages, else a rigidbody that is not
		// kinematic makes collision messages (once a pair of bodies; a character controller makes none) and stops.
		internal static void Simulate(float dt)
		{
			foreach (GameObject go in GameObject.All())
			{
				if (!go.activeInHierarchy || go.m_IsAsset)
				{
					continue;
				}
				NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
				if (agent != null && agent.enabled)
				{
					agent.Step(dt);
				}
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && body.Dynamic && !body.Frozen)
				{
					if (body.useGravity)
					{
						body.m_Velocity = body.m_Velocity + s_Gravity * dt;
					}
					go.transform.position = go.transform.position + body.m_Velocity * dt;
				}
			}
			List<Collider> colliders = Colliders();
			Vector3[] mins = new Vector3[colliders.Count], maxs = new Vector3[colliders.Count];
			Component[] bodies = new Component[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				colliders[i].WorldBounds(out mins[i], out maxs[i]);
				bodies[i] = colliders[i].Body;
			}
			HashSet<(Object, Object)> touching = new HashSet<(Object, Object)>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Component bodyA = bodies[i], bodyB = bodies[j];
					if ((bodyA == null && bodyB == null) || bodyA == bodyB || !Overlap(mins[i], maxs[i], mins[j], maxs[j]) || !a.Overlaps(b))
					{
						continue;
					}
					if (a.isTrigger || b.isTrigger)
					{
						(Object, Object) key = RuntimeOrder(a, b);
						touching.Add(key);
						string name = s_Touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
						messages.Add(() => { Tell(a, bodyA, name, b); Tell(b, bodyB, name, a); });
						continue;
					}
					Rigidbody ra = bodyA as Rigidbody, rb = bodyB as Rigidbody;
					if ((ra == null || !ra.Dynamic) && (rb == null || !rb.Dynamic) || bodyA is CharacterController || bodyB is CharacterController)
					{
						continue;
					}
					(Object, Object) pair = RuntimeOrder(bodyA ?? a, bodyB ?? b);
					if (touching.Add(pair) && !s_Touching.Contains(pair))
					{
						messages.Add(() => { Hit(a, bodyA, b, bodyB); Hit(b, bodyB, a, bodyA); });
					}
				}
			}
			foreach ((Object, Object) pair in s_Touching)
			{
				Collider a = pair.Item1 as Collider, b = pair.Item2 as Collider;
				if (a != null && b != null && (a.isTrigger || b.isTrigger) && !touching.Contains(pair) && !Object.IsNull(a) && !Object.IsNull(b) && a.enabled && b.enabled)
				{
					messages.Add(() => { Tell(a, a.Body, "OnTriggerExit", b); Tell(b, b.Body, "OnTriggerExit", a); });
				}
			}
			s_Touching = touching;
			foreach (Action message in messages)
			{
				message();
			}
		}

		private static (Object, Object) RuntimeOrder(Object a, Object b)
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) <= System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b) ? (a, b) : (b, a);
		}

		// To the collider's object, and to its rigidbody's object when that is another.
		private static void Tell(Collider self, Component body, string message, object value)
		{
			if (Object.IsNull(self))
			{
				return;
			}
			Messages.Send(self.gameObject, message, value, SendMessageOptions.DontRequireReceiver, false);
			if (body is Rigidbody && !Object.IsNull(body) && body.gameObject != self.gameObject)
			{
				Messages.Send(body.gameObject, message, value, SendMessageOptions.DontRequireReceiver, false);
			}
		}

		private static void Hit(Collider self, Component body, Collider other, Component otherBody)
		{
			if (Object.IsNull(self) || Object.IsNull(other))
			{
				return;
			}
			Rigidbody rigidbody = body as Rigidbody;
			if (rigidbody != null && rigidbody.Dynamic)
			{
				rigidbody.m_Velocity = Vector3.zero;
			}
			Collision collision = new Collision();
			collision.transform = otherBody != null ? otherBody.transform : other.transform;
			Tell(self, body, "OnCollisionEnter", collision);
		}

		internal static void Reset()
		{
			s_Touching.Clear();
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

	// There is no baked navigation mesh: the ground is open and flat, so an agent walks straight at its speed.
	public sealed class NavMeshAgent : Behaviour
	{
		internal const float k_StepHeight = 0.5f;

		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public Vector3 destination { get; set; }

		// Complete on the agent's level, invalid for a disabled agent or a point above or below its step height.
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			bool reachable = enabled && Math.Abs(targetPosition.y - transform.position.y) <= k_StepHeight;
			path.status = reachable ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
			return reachable;
		}

		// Toward the destination on the ground plane, facing the way it goes, until the stopping distance.
		internal void Step(float dt)
		{
			Vector3 position = transform.position;
			Vector3 to = new Vector3(destination.x - position.x, 0f, destination.z - position.z);
			float left = to.magnitude - stoppingDistance;
			if (left <= 0f || speed <= 0f)
			{
				return;
			}
			transform.position = position + to.normalized * Math.Min(speed * dt, left);
			transform.rotation = Quaternion.LookRotation(to);
		}
	}

	public sealed class NavMeshObstacle : Behaviour
	{
	}
}
