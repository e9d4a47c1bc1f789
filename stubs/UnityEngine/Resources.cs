// Stand-in for the Unity engine (UnityEngine): Resources (texts, views as prefabs, blank art), text assets and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}

	// Assets come from the Resources folder beside the program; each is loaded once and kept.
	public static class Resources
	{
		private static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void Reset()
		{
			foreach (Object asset in s_Cache.Values)
			{
				GameObject go = asset as GameObject;
				if (!ReferenceEquals(go, null))
				{
					go.MarkDestroyed();
				}
				else if (!ReferenceEquals(asset, null))
				{
					asset.m_Destroyed = true;
				}
			}
			s_Cache.Clear();
		}

		// A TextAsset from <path>.txt, a GameObject (or a component of its root) from the view <path>.json,
		// any other kind of asset a blank one named after the path; null when there is no such file.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			path = path.Replace('\\', '/').Trim('/');
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject view = LoadView(path);
				return type == typeof(GameObject) || ReferenceEquals(view, null) ? view : view.GetComponent(type);
			}
			if (type == typeof(TextAsset))
			{
				return LoadText(path);
			}
			if (type == typeof(Object))
			{
				return (Object)LoadView(path) ?? LoadText(path);
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
			{
				return null;
			}
			Object art;
			if (!s_Cache.TryGetValue((path, type), out art))
			{
				art = Blank(type);
				if (!ReferenceEquals(art, null))
				{
					art.name = path.Substring(path.LastIndexOf('/') + 1);
					art.m_IsAsset = true;
				}
				s_Cache[(path, type)] = art;
			}
			return art;
		}

		internal static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// A project path ("Assets/Resources/Data/Role.txt") is read as the resource path without its extension.
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			string path = assetPath.Replace('\\', '/');
			const string prefix = "Assets/Resources/";
			if (path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
			{
				path = path.Substring(prefix.Length);
			}
			int dot = path.LastIndexOf('.');
			if (dot > path.LastIndexOf('/'))
			{
				path = path.Substring(0, dot);
			}
			return Load(path, type);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return AsyncOperation.Done();
		}

		private static GameObject LoadView(string path)
		{
			Object cached;
			if (s_Cache.TryGetValue((path, typeof(GameObject)), out cached))
			{
				return (GameObject)cached;
			}
			string file = Path.Combine(Root, path + ".json");
			if (!File.Exists(file))
			{
				return null;
			}
			// Kept before its fields are set, so that a view may refer to itself.
			return ViewLoader.LoadView(file, view => s_Cache[(path, typeof(GameObject))] = view);
		}

		private static TextAsset LoadText(string path)
		{
			Object cached;
			if (s_Cache.TryGetValue((path, typeof(TextAsset)), out cached))
			{
				return (TextAsset)cached;
			}
			string file = Path.Combine(Root, path + ".txt");
			if (!File.Exists(file))
			{
				return null;
			}
			TextAsset text = new TextAsset();
			text.name = Path.GetFileNameWithoutExtension(file);
			text.text = File.ReadAllText(file);
			text.m_IsAsset = true;
			s_Cache[(path, typeof(TextAsset))] = text;
			return text;
		}

		// Made through its plainest constructor, with empty arguments (a 0x0 texture, a material without shader).
		private static Object Blank(Type type)
		{
			ConstructorInfo best = null;
			foreach (ConstructorInfo ctor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (best == null || ctor.GetParameters().Length < best.GetParameters().Length)
				{
					best = ctor;
				}
			}
			if (best == null)
			{
				return null;
			}
			ParameterInfo[] parameters = best.GetParameters();
			object[] args = new object[parameters.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type p = parameters[i].ParameterType;
				args[i] = p.IsValueType ? Activator.CreateInstance(p) : null;
			}
			return (Object)best.Invoke(args);
		}
	}

	// Kept in PlayerPrefs.json under Application.persistentDataPath: read on first use, written by Save.
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_Values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
						{
							foreach (JsonProperty p in doc.RootElement.EnumerateObject())
							{
								if (p.Value.ValueKind == JsonValueKind.String)
								{
									s_Values[p.Name] = p.Value.GetString();
								}
								else if (p.Value.ValueKind == JsonValueKind.Number)
								{
									int i;
									s_Values[p.Name] = p.Value.TryGetInt32(out i) ? i : (object)p.Value.GetSingle();
								}
							}
						}
					}
				}
				return s_Values;
			}
		}

		// The values not saved are lost, as when the program ends without saving.
		internal static void Reset()
		{
			s_Values = null;
		}

		internal static void SaveIfLoaded()
		{
			if (s_Values != null)
			{
				Save();
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static string GetString(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : "";
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void Save()
		{
			MemoryStream buffer = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(buffer, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				writer.WriteStartObject();
				foreach (KeyValuePair<string, object> pair in Values)
				{
					if (pair.Value is int)
					{
						writer.WriteNumber(pair.Key, (int)pair.Value);
					}
					else if (pair.Value is float)
					{
						writer.WriteNumber(pair.Key, (float)pair.Value);
					}
					else
					{
						writer.WriteString(pair.Key, (string)pair.Value);
					}
				}
				writer.WriteEndObject();
			}
			File.WriteAllText(FilePath, Encoding.UTF8.GetString(buffer.ToArray()));
		}
	}
}
