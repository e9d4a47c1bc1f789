// Stand-in for the Unity engine (UnityEngine): WWW, WWWForm and AssetBundle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	// A real request to this machine (http:// or file://), answered in the background while frames run.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		readonly Task<byte[]> m_Request;

		public WWW(string url)
		{
			m_Request = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)
				? File.ReadAllBytesAsync(new Uri(url).LocalPath)
				: Send(new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, WWWForm form)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new FormUrlEncodedContent(form.m_Fields);
			m_Request = Send(request);
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new ByteArrayContent(postData);
			foreach (DictionaryEntry header in headers)
			{
				if (!request.Headers.TryAddWithoutValidation(header.Key.ToString(), header.Value.ToString()))
				{
					request.Content.Headers.TryAddWithoutValidation(header.Key.ToString(), header.Value.ToString());
				}
			}
			m_Request = Send(request);
		}

		static async Task<byte[]> Send(HttpRequestMessage request)
		{
			using (HttpResponseMessage response = await s_Client.SendAsync(request))
			{
				if (!response.IsSuccessStatusCode)
				{
					throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				}
				return await response.Content.ReadAsByteArrayAsync();
			}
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
			get { return m_Request.IsCompleted; }
		}

		public float progress
		{
			get { return m_Request.IsCompleted ? 1f : 0f; }
		}

		public string error
		{
			get { return m_Request.IsFaulted ? m_Request.Exception.GetBaseException().Message : null; }
		}

		public string text
		{
			get { return bytes != null ? Encoding.UTF8.GetString(bytes) : ""; }
		}

		public byte[] bytes
		{
			get { return m_Request.IsCompletedSuccessfully ? m_Request.Result : null; }
		}

		public AssetBundle assetBundle
		{
			get { throw new NotImplementedException("WWW.assetBundle"); }
		}

		public void Dispose()
		{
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
