// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns, with its destroyed-is-null rule.
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		DontSave = 4
	}

	public class Object
	{
		private string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_DontDestroyOnLoad;
		// Loaded by Resources (a view's objects, a text, blank art): outside the scene, never updated.
		internal bool m_IsAsset;
		internal bool m_DestroyPending;

		// A component's name is its GameObject's name.
		public string name
		{
			get
			{
				Component c = this as Component;
				return !ReferenceEquals(c, null) && !ReferenceEquals(c.m_GameObject, null) ? c.m_GameObject.name : m_Name;
			}
			set
			{
				Component c = this as Component;
				if (!ReferenceEquals(c, null) && !ReferenceEquals(c.m_GameObject, null))
				{
					c.m_GameObject.name = value;
				}
				else
				{
					m_Name = value;
				}
			}
		}

		public HideFlags hideFlags { get; set; }

		// Destroyed objects, and components made with new that no GameObject carries, count as null.
		internal static bool IsNull(Object o)
		{
			if (ReferenceEquals(o, null) || o.m_Destroyed)
			{
				return true;
			}
			Component c = o as Component;
			return !ReferenceEquals(c, null) && ReferenceEquals(c.m_GameObject, null);
		}

		private static bool CompareBaseObjects(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public override bool Equals(object o)
		{
			Object other = o as Object;
			if (o != null && ReferenceEquals(other, null))
			{
				return false;
			}
			return CompareBaseObjects(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		// Marks the object; it goes (OnDisable, OnDestroy, out of the hierarchy) at the end of the frame.
		public static void Destroy(Object obj)
		{
			Player.Destroy(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Player.Destroy(obj);
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target))
			{
				return;
			}
			Component c = target as Component;
			(!ReferenceEquals(c, null) ? c.m_GameObject : target).m_DontDestroyOnLoad = true;
		}
	}
}
