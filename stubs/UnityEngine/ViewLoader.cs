// Stand-in for the Unity engine (UnityEngine): its serialized prefabs and scenes, here JSON views (one tree of objects)
// and scenes (a list of root trees); see DESIGN.md "Views and scenes". An asset a field holds (an animation clip) may be
// written in place as an object of its members. Objects are built without lifecycle, then every
// field is set, so that "#path" references may point anywhere in the same file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Create walks a JSON object tree depth first, making each GameObject with its transform
	/// values, components and children, and queues every component entry with its JSON in the
	/// Build. Only when the whole file is built does SetFields pass each queued member to
	/// SetMember. SetMember converts it with TryValue and Value according to the member's type,
	/// from numbers, strings and enums through vector arrays, lists and nested plain objects. It
	/// resolves references through Reference and Find against the Build's roots. A value that fails
	/// to convert is logged, and the member keeps its value. LoadView passes the root to its
	/// callback before any field is set.
	/// </summary>
	internal static class ViewLoader
	{
		private const BindingFlags k_Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

		private sealed class Build
		{
			internal string m_File;
			internal bool m_Scene;
			internal readonly List<GameObject> m_Roots = new List<GameObject>();
			internal readonly List<KeyValuePair<object, JsonElement>> m_Fields = new List<KeyValuePair<object, JsonElement>>();
		}

		// A view as an asset (outside the scene); made is told the root before the fields are set.
		internal static GameObject LoadView(string file, Action<GameObject> made)
		{
			return LoadView(Path.GetFileName(file), File.ReadAllText(file), made);
		}

		// A view from its text (as an asset bundle holds it); name is its file's name.
		internal static GameObject LoadView(string name, string text, Action<GameObject> made)
		{
			Build build = new Build();
			build.m_File = name;
			using (JsonDocument doc = Parse(name, text))
			{
				if (doc == null)
				{
					return null;
				}
				GameObject root = Create(doc.RootElement, null, build);
				if (ReferenceEquals(root, null))
				{
					return null;
				}
				made(root);
				SetFields(build);
				return root;
			}
		}

		// The roots of a scene, built outside the scene; the caller brings them in.
		internal static List<GameObject> LoadScene(string file)
		{
			Build build = new Build();
			build.m_File = Path.GetFileName(file);
			build.m_Scene = true;
			using (JsonDocument doc = Parse(build.m_File, File.ReadAllText(file)))
			{
				if (doc == null)
				{
					return build.m_Roots;
				}
				if (doc.RootElement.ValueKind != JsonValueKind.Array)
				{
					Debug.LogError(build.m_File + ": a scene is a list of root objects");
					return build.m_Roots;
				}
				foreach (JsonElement item in doc.RootElement.EnumerateArray())
				{
					Create(item, null, build);
				}
				SetFields(build);
			}
			return build.m_Roots;
		}

		private static JsonDocument Parse(string name, string text)
		{
			try
			{
				return JsonDocument.Parse(text, s_Options);
			}
			catch (JsonException e)
			{
				Debug.LogError(name + ": " + e.Message);
				return null;
			}
		}

		private static GameObject Create(JsonElement e, Transform parent, Build build)
		{
			if (e.ValueKind != JsonValueKind.Object)
			{
				Debug.LogError(build.m_File + ": an object must be a JSON object");
				return null;
			}
			JsonElement value;
			string name = e.TryGetProperty("name", out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : "GameObject";
			GameObject go = new GameObject(name, true);
			if (parent != null)
			{
				go.transform.AttachRaw(parent);
			}
			else
			{
				build.m_Roots.Add(go);
			}
			JsonElement components = default(JsonElement);
			JsonElement children = default(JsonElement);
			foreach (JsonProperty p in e.EnumerateObject())
			{
				object v;
				switch (p.Name)
				{
					case "name":
						break;
					case "active":
						go.m_ActiveSelf = p.Value.ValueKind != JsonValueKind.False;
						break;
					case "position":
						if (TryValue(p.Value, typeof(Vector3), build, out v))
						{
							go.transform.localPosition = (Vector3)v;
						}
						break;
					case "rotation":
						if (TryValue(p.Value, typeof(Quaternion), build, out v))
						{
							go.transform.localRotation = (Quaternion)v;
						}
						break;
					case "scale":
						if (TryValue(p.Value, typeof(Vector3), build, out v))
						{
							go.transform.localScale = (Vector3)v;
						}
						break;
					case "tag":
						go.tag = p.Value.GetString();
						break;
					case "layer":
						go.layer = p.Value.GetInt32();
						break;
					case "components":
						components = p.Value;
						break;
					case "children":
						children = p.Value;
						break;
					default:
						Debug.LogError(build.m_File + ": unknown key '" + p.Name + "' on object " + name);
						break;
				}
			}
			if (components.ValueKind == JsonValueKind.Array)
			{
				AddComponents(go, components, build);
			}
			if (children.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement child in children.EnumerateArray())
				{
					Create(child, go.transform, build);
				}
			}
			return go;
		}

		// A component that RequireComponent added is the one a later entry of its class sets up.
		private static void AddComponents(GameObject go, JsonElement components, Build build)
		{
			List<Component> required = new List<Component>();
			foreach (JsonElement entry in components.EnumerateArray())
			{
				JsonElement typeName;
				if (entry.ValueKind != JsonValueKind.Object || !entry.TryGetProperty("type", out typeName) || typeName.ValueKind != JsonValueKind.String)
				{
					Debug.LogError(build.m_File + ": a component of " + go.name + " has no \"type\"");
					continue;
				}
				Type type = GameObject.FindComponentType(typeName.GetString());
				if (type == null)
				{
					Debug.LogError(build.m_File + ": no component class " + typeName.GetString() + " (on " + go.name + ")");
					continue;
				}
				Component component = type == typeof(Transform) ? go.transform : required.Find(c => c.GetType() == type);
				if (component != null)
				{
					required.Remove(component);
				}
				else
				{
					int before = go.m_Components.Count;
					component = go.AddComponent(type);
					for (int i = before; i < go.m_Components.Count; i++)
					{
						if (go.m_Components[i] != component)
						{
							required.Add(go.m_Components[i]);
						}
					}
				}
				if (component != null)
				{
					build.m_Fields.Add(new KeyValuePair<object, JsonElement>(component, entry));
				}
			}
		}

		private static void SetFields(Build build)
		{
			foreach (KeyValuePair<object, JsonElement> pair in build.m_Fields)
			{
				foreach (JsonProperty p in pair.Value.EnumerateObject())
				{
					if (p.Name != "type")
					{
						SetMember(pair.Key, p.Name, p.Value, build);
					}
				}
			}
		}

		// An instance field (public or not) of that name, else a settable property.
		private static void SetMember(object target, string name, JsonElement value, Build build)
		{
			Type type = target.GetType();
			object v;
			// Fields of any access level are set whether or not they carry SerializeField, and a
			// settable property is tried after them; Unity's own serializer fills only public or
			// SerializeField fields and never properties.
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, k_Declared);
				if (field != null)
				{
					if (TryValue(value, field.FieldType, build, out v))
					{
						field.SetValue(target, v);
					}
					return;
				}
			}
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (PropertyInfo property in t.GetProperties(k_Declared))
				{
					if (property.Name != name || property.GetIndexParameters().Length > 0 || property.GetSetMethod(true) == null)
					{
						continue;
					}
					if (TryValue(value, property.PropertyType, build, out v))
					{
						try
						{
							property.SetValue(target, v);
						}
						catch (TargetInvocationException e)
						{
							Debug.LogError(build.m_File + ": setting " + type.Name + "." + name + ": " + (e.InnerException ?? e));
						}
					}
					return;
				}
			}
			Debug.LogError(build.m_File + ": " + type.Name + " has no field or property '" + name + "'");
		}

		private static bool TryValue(JsonElement v, Type to, Build build, out object result)
		{
			result = null;
			try
			{
				if (Value(v, to, build, ref result))
				{
					return true;
				}
			}
			catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
			{
			}
			Debug.LogError(build.m_File + ": " + v.GetRawText() + " is not a value for " + to.Name);
			return false;
		}

		private static bool Value(JsonElement v, Type to, Build build, ref object result)
		{
			if (v.ValueKind == JsonValueKind.Null)
			{
				// A JSON null gives null even for a plain serializable class, where Unity's
				// serializer would put an instance in its place; a value type gets its default.
				result = to.IsValueType ? Activator.CreateInstance(to) : null;
				return true;
			}
			if (typeof(Object).IsAssignableFrom(to) && v.ValueKind == JsonValueKind.Object && !typeof(Component).IsAssignableFrom(to) && to != typeof(GameObject) && !to.IsAbstract)
			{
				// An asset written in place (an animation clip with its length and events): a new one with those members.
				Object asset = (Object)Cloner.NewPlain(to);
				foreach (JsonProperty p in v.EnumerateObject())
				{
					SetMember(asset, p.Name, p.Value, build);
				}
				result = asset;
				return true;
			}
			if (typeof(Object).IsAssignableFrom(to))
			{
				return Reference(v, to, build, ref result);
			}
			if (to == typeof(string))
			{
				result = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
				return true;
			}
			if (to == typeof(bool))
			{
				result = v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
				return true;
			}
			if (to.IsEnum)
			{
				result = v.ValueKind == JsonValueKind.String ? Enum.Parse(to, v.GetString(), true) : Enum.ToObject(to, v.GetInt64());
				return true;
			}
			if (to.IsPrimitive || to == typeof(decimal))
			{
				long whole;
				object number = v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.TryGetInt64(out whole) ? whole : (object)v.GetDouble();
				result = Convert.ChangeType(number, to, CultureInfo.InvariantCulture);
				return true;
			}
			if (to == typeof(Vector2) || to == typeof(Vector3) || to == typeof(Vector4) || to == typeof(Quaternion) || to == typeof(Color) || to == typeof(Rect))
			{
				return Numbers(v, to, ref result);
			}
			if (to.IsArray && v.ValueKind == JsonValueKind.Array)
			{
				Type element = to.GetElementType();
				Array array = Array.CreateInstance(element, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in v.EnumerateArray())
				{
					object x;
					if (TryValue(item, element, build, out x))
					{
						array.SetValue(x, i);
					}
					i++;
				}
				result = array;
				return true;
			}
			if (to.IsGenericType && to.GetGenericTypeDefinition() == typeof(List<>) && v.ValueKind == JsonValueKind.Array)
			{
				Type element = to.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(to);
				foreach (JsonElement item in v.EnumerateArray())
				{
					object x;
					list.Add(TryValue(item, element, build, out x) ? x : (element.IsValueType ? Activator.CreateInstance(element) : null));
				}
				result = list;
				return true;
			}
			if (to == typeof(object))
			{
				result = v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? v.GetDouble() : v.ValueKind == JsonValueKind.True ? true : v.ValueKind == JsonValueKind.False ? (object)false : null;
				return result != null;
			}
			if (v.ValueKind == JsonValueKind.Object && !to.IsAbstract && !to.IsInterface)
			{
				object instance = Cloner.NewPlain(to);
				foreach (JsonProperty p in v.EnumerateObject())
				{
					SetMember(instance, p.Name, p.Value, build);
				}
				result = instance;
				return true;
			}
			return false;
		}

		private static bool Numbers(JsonElement v, Type to, ref object result)
		{
			if (v.ValueKind != JsonValueKind.Array)
			{
				return false;
			}
			List<float> f = new List<float>();
			foreach (JsonElement item in v.EnumerateArray())
			{
				f.Add(item.GetSingle());
			}
			while (f.Count < 2)
			{
				f.Add(0f);
			}
			float z = f.Count > 2 ? f[2] : 0f;
			if (to == typeof(Vector2))
			{
				result = new Vector2(f[0], f[1]);
			}
			else if (to == typeof(Vector3))
			{
				result = new Vector3(f[0], f[1], z);
			}
			else if (to == typeof(Vector4))
			{
				result = new Vector4(f[0], f[1], z, f.Count > 3 ? f[3] : 0f);
			}
			else if (to == typeof(Quaternion))
			{
				result = f.Count > 3 ? Quaternion.Normalize(new Quaternion(f[0], f[1], f[2], f[3])) : Quaternion.Euler(f[0], f[1], z);
			}
			else if (to == typeof(Color))
			{
				result = new Color(f[0], f[1], z, f.Count > 3 ? f[3] : 1f);
			}
			else
			{
				result = new Rect(f[0], f[1], z, f.Count > 3 ? f[3] : 0f);
			}
			return true;
		}

		// "#path" an object of this file (the GameObject, its Transform, or its component of the field's class);
		// "@Folder/Name" a resource loaded as the field's class.
		private static bool Reference(JsonElement v, Type to, Build build, ref object result)
		{
			if (v.ValueKind != JsonValueKind.String)
			{
				return false;
			}
			string s = v.GetString();
			if (s.StartsWith("@"))
			{
				result = Resources.Load(s.Substring(1), to);
				if (result == null)
				{
					Debug.LogError(build.m_File + ": no resource " + s + " as " + to.Name);
				}
				return true;
			}
			if (!s.StartsWith("#"))
			{
				return false;
			}
			GameObject go = Find(s.Substring(1), build);
			if (ReferenceEquals(go, null))
			{
				Debug.LogError(build.m_File + ": no object at " + s);
				return true;
			}
			if (to == typeof(GameObject) || to == typeof(Object))
			{
				result = go;
			}
			else if (typeof(Component).IsAssignableFrom(to))
			{
				result = go.GetComponent(to);
				if (result == null)
				{
					Debug.LogError(build.m_File + ": no " + to.Name + " on " + s);
				}
			}
			else
			{
				return false;
			}
			return true;
		}

		// In a view "" is the root and "a/b" is below it; in a scene the path starts with a root's name.
		private static GameObject Find(string path, Build build)
		{
			path = path.Trim('/');
			if (!build.m_Scene)
			{
				Transform found = path.Length == 0 ? build.m_Roots[0].transform : build.m_Roots[0].transform.FindChild(path);
				return found == null ? null : found.gameObject;
			}
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject root in build.m_Roots)
			{
				if (root.name != first)
				{
					continue;
				}
				Transform found = slash < 0 ? root.transform : root.transform.FindChild(path.Substring(slash + 1));
				if (found != null)
				{
					return found.gameObject;
				}
			}
			return null;
		}
	}
}
