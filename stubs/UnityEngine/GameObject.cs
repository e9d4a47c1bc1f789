// Stand-in for the Unity engine (UnityEngine): GameObject with its components, active flags, tags and layers, and the list of live roots.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// GameObject keeps its components in a list that starts with its Transform, derives
	/// activeInHierarchy from the parent chain, and hands activation and component changes to the
	/// Player; this stub's PrimitiveType has only Cube and Quad, where Unity also has Sphere,
	/// Capsule, Cylinder and Plane.
	/// </summary>
	public enum PrimitiveType
	{
		Cube = 3,
		Quad = 5
	}

	public enum SendMessageOptions
	{
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		// Live root objects of the scene in the order they became roots.
		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		private static readonly Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();
		private static bool s_ScannedFolder;

		internal readonly List<Component> m_Components = new List<Component>();
		private readonly Transform m_Transform;
		internal bool m_ActiveSelf = true;
		private string m_Tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		// An asset object is built outside the scene (a view, or a clone or scene being made) and has no lifecycle.
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset)
			{
				s_Roots.Add(this);
			}
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return m_Tag; }
			// Any string is stored here, while Unity rejects a tag that is not defined.
			set { m_Tag = value; }
		}

		/// <summary>
		/// Any int is kept in this stub; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = m_Transform.parent;
				return m_ActiveSelf && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		// Runs the pending Awakes and OnEnable, or OnDisable, down the hierarchy.
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			m_ActiveSelf = value;
			Player.HierarchyChanged(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetFlagRecursively(state);
			Player.HierarchyChanged(this);
		}

		private void SetFlagRecursively(bool state)
		{
			m_ActiveSelf = state;
			for (int i = 0; i < m_Transform.childCount; i++)
			{
				m_Transform.GetChild(i).gameObject.SetFlagRecursively(state);
			}
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add '" + componentType + "' to '" + name + "'");
				return null;
			}
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
				{
					AddComponent(require.m_Type0);
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Player.Added(behaviour);
			}
			return component;
		}

		// The class is looked up by its name among the loaded assemblies.
		public Component AddComponent(string className)
		{
			return AddComponent(FindComponentType(className));
		}

		// A component class by its simple name, in the loaded assemblies, else in the assemblies beside the program.
		internal static Type FindComponentType(string className)
		{
			Type type;
			if (s_TypesByName.TryGetValue(className, out type))
			{
				return type;
			}
			type = FindLoadedType(className);
			if (type == null && !s_ScannedFolder)
			{
				s_ScannedFolder = true;
				foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				{
					try
					{
						Assembly.LoadFrom(file);
					}
					catch (Exception)
					{
					}
				}
				type = FindLoadedType(className);
			}
			if (type != null || s_ScannedFolder)
			{
				s_TypesByName[className] = type;
			}
			return type;
		}

		private static Type FindLoadedType(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic)
				{
					continue;
				}
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t))
					{
						return t;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Internal here, though Unity's GameObject.GetComponent(Type) is public.
		/// </summary>
		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T)
				{
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		// Depth first, this object first; objects that are not active in the hierarchy are skipped.
		internal Component GetComponentInChildren(Type type)
		{
			if (activeInHierarchy)
			{
				Component c = GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			for (int i = 0; i < m_Transform.childCount; i++)
			{
				Component c = m_Transform.GetChild(i).gameObject.GetComponentInChildren(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		internal void GetComponentsInChildren(Type type, List<Component> found)
		{
			if (activeInHierarchy)
			{
				foreach (Component c in m_Components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			for (int i = 0; i < m_Transform.childCount; i++)
			{
				m_Transform.GetChild(i).gameObject.GetComponentsInChildren(type, found);
			}
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<Component> found = new List<Component>();
			GetComponentsInChildren(typeof(T), found);
			T[] result = new T[found.Count];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = (T)found[i];
			}
			return result;
		}

		internal void RemoveComponent(Component component)
		{
			m_Components.Remove(component);
		}

		// Marks this object, its components and its subtree destroyed.
		internal void MarkDestroyed()
		{
			m_Destroyed = true;
			foreach (Component c in m_Components)
			{
				c.m_Destroyed = true;
			}
			for (int i = 0; i < m_Transform.childCount; i++)
			{
				m_Transform.GetChild(i).gameObject.MarkDestroyed();
			}
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, options, false);
		}

		/// <summary>
		/// This overload, the two below it and BroadcastMessage are internal in this stub; Unity's
		/// are public.
		/// </summary>
		internal void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, options, false);
		}

		internal void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, Messages.RequireReceiver, false);
		}

		internal void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, Messages.RequireReceiver, false);
		}

		internal void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, options, true);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			// Only the cube gets a collider here; in Unity a quad also gets one, a MeshCollider.
			if (type == PrimitiveType.Cube)
			{
				go.AddComponent<BoxCollider>();
			}
			go.AddComponent<MeshRenderer>();
			return go;
		}

		// Every live object, depth first from the roots.
		internal static IEnumerable<GameObject> All()
		{
			foreach (GameObject root in s_Roots.ToArray())
			{
				foreach (GameObject go in root.Subtree())
				{
					yield return go;
				}
			}
		}

		private IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform child in m_Transform)
			{
				foreach (GameObject go in child.gameObject.Subtree())
				{
					yield return go;
				}
			}
		}

		// A name, or a path "a/b" (a leading "/" starts at a root); only active objects are found.
		public static GameObject Find(string name)
		{
			bool fromRoot = name.StartsWith("/");
			string path = fromRoot ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			IEnumerable<GameObject> candidates = fromRoot ? s_Roots.ToArray() : All();
			foreach (GameObject go in candidates)
			{
				if (go.name != first)
				{
					continue;
				}
				Transform found = slash < 0 ? go.transform : go.transform.FindChild(path.Substring(slash + 1));
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in All())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
