// Stand-in for the Unity engine (UnityEngine): Object.Instantiate, a copy of an object tree through the engine's
// serialization rules, with references into the tree pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags k_Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private const int k_MaxDepth = 10;
		private static readonly Assembly s_Stubs = typeof(Object).Assembly;

		private sealed class Identity : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b)
			{
				return ReferenceEquals(a, b);
			}

			public int GetHashCode(Object o)
			{
				return RuntimeHelpers.GetHashCode(o);
			}
		}

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The thing you want to instantiate is null.");
			}
			Component component = original as Component;
			GameObject source = component != null ? component.m_GameObject : original as GameObject;
			if (ReferenceEquals(source, null))
			{
				return CopyPlain(original);
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new Identity());
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = placed ? position : source.transform.position;
			clone.transform.localRotation = placed ? rotation : source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform))
				{
					CopyFields(from, pair.Value, map);
					Behaviour behaviour = from as Behaviour;
					if (behaviour != null)
					{
						((Behaviour)pair.Value).m_Enabled = behaviour.m_Enabled;
					}
				}
			}
			Player.Enter(new GameObject[] { clone });
			return component != null ? (Object)map[component] : clone;
		}

		// Names, flags, tags, layers and local transforms; every component new through its parameterless constructor.
		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name, true);
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.m_ActiveSelf = source.m_ActiveSelf;
			clone.tag = source.tag;
			clone.layer = source.layer;
			if (parent != null)
			{
				clone.transform.AttachRaw(parent);
			}
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component copy = (Component)NewPlain(c.GetType());
				copy.m_GameObject = clone;
				clone.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform)
			{
				CloneTree(child.gameObject, clone.transform, map);
			}
			return clone;
		}

		internal static object NewPlain(Type type)
		{
			if (type.IsValueType)
			{
				return Activator.CreateInstance(type);
			}
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
		}

		// A script's serialized fields: public ones and [SerializeField] ones, not [NonSerialized], not readonly.
		// Fields of the stand-ins (the engine's and libraries' own classes) are all kept, as the real ones serialize their state.
		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); !Messages.IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(k_Declared))
				{
					if (!Serialized(field))
					{
						continue;
					}
					field.SetValue(to, Copy(field.GetValue(from), field.FieldType, map, 0));
				}
			}
		}

		private static bool Serialized(FieldInfo field)
		{
			if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			bool own = field.DeclaringType.Assembly == s_Stubs;
			if (!own && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
			{
				return false;
			}
			return Serializable(field.FieldType, own, true);
		}

		private static bool Serializable(Type type, bool own, bool container)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsPointer)
			{
				return false;
			}
			if (type.IsArray)
			{
				return container && type.GetArrayRank() == 1 && Serializable(type.GetElementType(), own, false);
			}
			if (type.IsGenericType)
			{
				return container && type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0], own, false);
			}
			if (type.Namespace != null && type.Namespace.StartsWith("System"))
			{
				return false;
			}
			return type.Namespace == "UnityEngine" && type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false) || own && type.Assembly == s_Stubs;
		}

		// Engine objects inside the tree become their copies; containers and plain serializable values are new.
		private static object Copy(object value, Type declared, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in this stub. Unity's serializer gives a null field of a
			// serializable class type a new instance when it copies.
			if (value == null)
			{
				return null;
			}
			Object engineObject = value as Object;
			if (!ReferenceEquals(engineObject, null))
			{
				Object mapped;
				return map.TryGetValue(engineObject, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
			{
				return value;
			}
			if (type.IsArray)
			{
				Array source = (Array)value;
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					array.SetValue(Copy(source.GetValue(i), element, map, depth), i);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					list.Add(Copy(item, element, map, depth));
				}
				return list;
			}
			if (type.IsValueType && type.Namespace == "UnityEngine")
			{
				return value;
			}
			if (depth >= k_MaxDepth)
			{
				return null;
			}
			Type made = declared != null && !declared.IsAbstract && declared.IsAssignableFrom(type) && declared != typeof(object) ? declared : type;
			object copy = NewPlain(made);
			for (Type t = made; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(k_Declared))
				{
					if (Serialized(field))
					{
						field.SetValue(copy, Copy(field.GetValue(value), field.FieldType, map, depth + 1));
					}
				}
			}
			return copy;
		}

		// Another engine object (a material, a texture): a copy with its own containers.
		private static Object CopyPlain(Object original)
		{
			Object copy = original.ShallowCopy();
			for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(k_Declared))
				{
					object value = field.GetValue(original);
					if (value is Array)
					{
						field.SetValue(copy, ((Array)value).Clone());
					}
					else if (value is IDictionary || value is IList)
					{
						field.SetValue(copy, Activator.CreateInstance(value.GetType(), value));
					}
				}
			}
			copy.name = original.name + "(Clone)";
			copy.m_Destroyed = false;
			copy.m_DestroyPending = false;
			copy.m_IsAsset = false;
			copy.m_DontDestroyOnLoad = false;
			return copy;
		}
	}
}
