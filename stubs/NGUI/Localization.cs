// Stand-in for NGUI 3.0's localization: languages are "key = value" text assets; UILocalize puts the value for its key on its label.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization s_Instance;
	public TextAsset[] languages;
	string m_Language;
	readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

	public static Localization instance
	{
		get { return s_Instance; }
	}

	// Loads the language of that name from languages, then every UILocalize in the scene refreshes.
	public string currentLanguage
	{
		internal get { return m_Language; }
		set
		{
			TextAsset asset = null;
			if (languages != null)
			{
				foreach (TextAsset language in languages)
				{
					if (language != null && language.name == value)
					{
						asset = language;
						break;
					}
				}
			}
			if (asset == null)
			{
				Debug.LogError("Localization : no language named '" + value + "'");
				return;
			}
			Load(asset.text);
			m_Language = value;
			foreach (GameObject root in GameObject.s_Roots.ToArray())
			{
				Broadcast(root.transform);
			}
		}
	}

	void Awake()
	{
		s_Instance = this;
	}

	void Load(string text)
	{
		m_Values.Clear();
		foreach (string raw in (text ?? "").Split('\n'))
		{
			string line = raw.Trim().TrimStart('\uFEFF');
			int eq = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("//") || eq < 0)
			{
				continue;
			}
			string key = line.Substring(0, eq).Trim();
			if (key.Length > 0)
			{
				m_Values[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	// OnLocalize reaches the active objects, as a message would.
	static void Broadcast(Transform t)
	{
		if (t == null || !t.gameObject.activeInHierarchy)
		{
			return;
		}
		foreach (UILocalize localize in t.gameObject.GetComponents<UILocalize>())
		{
			localize.OnLocalize();
		}
		foreach (Transform child in t)
		{
			Broadcast(child);
		}
	}

	internal static bool Loaded
	{
		get { return s_Instance != null && s_Instance.m_Language != null; }
	}

	public static string Localize(string key)
	{
		string value;
		if (key != null && Loaded && s_Instance.m_Values.TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;
	bool m_StartDone;

	void Start()
	{
		m_StartDone = true;
		Localize();
	}

	void OnEnable()
	{
		if (m_StartDone)
		{
			Localize();
		}
	}

	internal void OnLocalize()
	{
		Localize();
	}

	// An empty key takes the label's text as the key.
	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null || !Localization.Loaded)
		{
			return;
		}
		if (string.IsNullOrEmpty(key))
		{
			key = label.text;
		}
		if (!string.IsNullOrEmpty(key))
		{
			label.text = Localization.Localize(key);
		}
	}
}
