// Stand-in for the Unity engine (UnityEngine): WWW (with its download cache), WWWForm and AssetBundle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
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
		static int s_InFlight;
		readonly Task<byte[]> m_Request;

		// How many requests are not answered yet (the host lets real time pass for them).
		internal static int InFlight
		{
			get { return s_InFlight; }
		}

		public WWW(string url)
		{
			m_Request = Track(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)
				? Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath))
				: Send(new HttpRequestMessage(HttpMethod.Get, url)));
		}

		public WWW(string url, WWWForm form)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new FormUrlEncodedContent(form.m_Fields);
			m_Request = Track(Send(request));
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
			m_Request = Track(Send(request));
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

		WWW(Task<byte[]> request)
		{
			m_Request = Track(request);
		}

		static Task<byte[]> Track(Task<byte[]> request)
		{
			Interlocked.Increment(ref s_InFlight);
			request.ContinueWith(done => Interlocked.Decrement(ref s_InFlight));
			return request;
		}

		// The cache keeps what a url gave for a version (a folder under persistentDataPath): from there
		// when it has it, else downloaded and kept.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string file = Path.Combine(Application.persistentDataPath, "Cache", Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))) + "_" + version);
			return new WWW(File.Exists(file) ? Task.Run(() => File.ReadAllBytes(file)) : Download(url, file));
		}

		static async Task<byte[]> Download(string url, string file)
		{
			byte[] data = await Send(new HttpRequestMessage(HttpMethod.Get, url));
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			await File.WriteAllBytesAsync(file, data);
			return data;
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

		AssetBundle m_Bundle;

		// What was downloaded, read as a bundle; null when it is not one.
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && bytes != null)
				{
					m_Bundle = AssetBundle.Read(bytes);
				}
				return m_Bundle;
			}
		}

		public void Dispose()
		{
		}
	}

	// A bundle as the stand-in server makes it: a zip of resource files under their folders (views .json,
	// texts .txt); the files of a Scenes folder are scenes, which LoadLevel opens, not assets.
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, KeyValuePair<string, string>> m_Files = new Dictionary<string, KeyValuePair<string, string>>();
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
		bool m_Unloaded;

		internal static AssetBundle Read(byte[] data)
		{
			try
			{
				AssetBundle bundle = new AssetBundle();
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (!entry.FullName.StartsWith("Scenes/", StringComparison.Ordinal))
						{
							using (StreamReader reader = new StreamReader(entry.Open()))
							{
								bundle.m_Files[Path.GetFileNameWithoutExtension(entry.Name)] = new KeyValuePair<string, string>(entry.Name, reader.ReadToEnd());
							}
						}
					}
				}
				return bundle;
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		// The asset of that name (a view as a GameObject or a component of its root, a picture as a blank
		// Texture2D, a text as a TextAsset), the same object each time; null when the bundle has none of that
		// type, or was unloaded.
		public Object Load(string name, Type type)
		{
			KeyValuePair<string, string> file;
			if (m_Unloaded || !m_Files.TryGetValue(name, out file))
			{
				return null;
			}
			Object asset;
			if (!m_Loaded.TryGetValue(name, out asset))
			{
				if (file.Key.EndsWith(".json", StringComparison.Ordinal))
				{
					asset = ViewLoader.LoadView(file.Key, file.Value, view => { });
				}
				else if (file.Key.EndsWith(".png", StringComparison.Ordinal))
				{
					// Art is blank: a picture is a texture named after it.
					asset = new Texture2D(0, 0, TextureFormat.RGB24, false);
					asset.name = name;
					asset.m_IsAsset = true;
				}
				else
				{
					TextAsset text = new TextAsset();
					text.name = name;
					text.text = file.Value;
					text.m_IsAsset = true;
					asset = text;
				}
				m_Loaded[name] = asset;
			}
			type = type ?? typeof(Object);
			GameObject view = asset as GameObject;
			if (!ReferenceEquals(view, null) && typeof(Component).IsAssignableFrom(type))
			{
				return view.GetComponent(type);
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public Object[] LoadAll()
		{
			List<Object> all = new List<Object>();
			foreach (string name in m_Files.Keys)
			{
				Object asset = Load(name, typeof(Object));
				if (!ReferenceEquals(asset, null))
				{
					all.Add(asset);
				}
			}
			return all.ToArray();
		}

		// The bundle can load no more; with unloadAllLoadedObjects what it loaded goes too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in m_Loaded.Values)
				{
					GameObject view = asset as GameObject;
					if (!ReferenceEquals(view, null))
					{
						view.MarkDestroyed();
					}
					else
					{
						asset.m_Destroyed = true;
					}
				}
			}
			m_Loaded.Clear();
			m_Unloaded = true;
		}
	}
}
