// Stand-in for the Unity engine (UnityEngine): Resources, text assets and PlayerPrefs.
using System;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			throw new NotImplementedException("Resources.Load");
		}

		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			throw new NotImplementedException("Resources.LoadAssetAtPath");
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			throw new NotImplementedException("Resources.UnloadUnusedAssets");
		}
	}

	public static class PlayerPrefs
	{
		public static bool HasKey(string key)
		{
			throw new NotImplementedException("PlayerPrefs.HasKey");
		}

		public static int GetInt(string key)
		{
			throw new NotImplementedException("PlayerPrefs.GetInt");
		}

		public static string GetString(string key)
		{
			throw new NotImplementedException("PlayerPrefs.GetString");
		}

		public static void SetInt(string key, int value)
		{
			throw new NotImplementedException("PlayerPrefs.SetInt");
		}

		public static void SetString(string key, string value)
		{
			throw new NotImplementedException("PlayerPrefs.SetString");
		}

		public static void DeleteKey(string key)
		{
			throw new NotImplementedException("PlayerPrefs.DeleteKey");
		}

		public static void Save()
		{
			throw new NotImplementedException("PlayerPrefs.Save");
		}
	}
}
