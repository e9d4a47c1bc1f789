// Stand-in for the Unity engine (UnityEngine): WWW, WWWForm and AssetBundle.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		public void AddField(string fieldName, string value)
		{
			throw new NotImplementedException("WWWForm.AddField");
		}
	}

	public sealed class WWW : IDisposable
	{
		public WWW(string url)
		{
			throw new NotImplementedException("WWW.WWW");
		}

		public WWW(string url, WWWForm form)
		{
			throw new NotImplementedException("WWW.WWW");
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			throw new NotImplementedException("WWW.WWW");
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			throw new NotImplementedException("WWW.LoadFromCacheOrDownload");
		}

		public static string EscapeURL(string s)
		{
			return System.Net.WebUtility.UrlEncode(s);
		}

		public static string UnEscapeURL(string s)
		{
			return System.Net.WebUtility.UrlDecode(s);
		}

		public bool isDone
		{
			get { throw new NotImplementedException("WWW.isDone"); }
		}

		public float progress
		{
			get { throw new NotImplementedException("WWW.progress"); }
		}

		public string error
		{
			get { throw new NotImplementedException("WWW.error"); }
		}

		public string text
		{
			get { throw new NotImplementedException("WWW.text"); }
		}

		public byte[] bytes
		{
			get { throw new NotImplementedException("WWW.bytes"); }
		}

		public AssetBundle assetBundle
		{
			get { throw new NotImplementedException("WWW.assetBundle"); }
		}

		public void Dispose()
		{
			throw new NotImplementedException("WWW.Dispose");
		}
	}

	public sealed class AssetBundle : Object
	{
		public Object Load(string name, Type type)
		{
			throw new NotImplementedException("AssetBundle.Load");
		}

		public Object[] LoadAll()
		{
			throw new NotImplementedException("AssetBundle.LoadAll");
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			throw new NotImplementedException("AssetBundle.Unload");
		}
	}
}
