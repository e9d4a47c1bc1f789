// Stand-in for NGUI's localization: the language list and keys are kept; loading languages comes later.
using System;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization s_Instance;
	public TextAsset[] languages;

	public static Localization instance
	{
		get { return s_Instance; }
	}

	public string currentLanguage
	{
		set { throw new NotImplementedException("Localization.currentLanguage"); }
	}

	void Awake()
	{
		s_Instance = this;
	}

	public static string Localize(string key)
	{
		throw new NotImplementedException("Localization.Localize");
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	public void Localize()
	{
		throw new NotImplementedException("UILocalize.Localize");
	}
}
