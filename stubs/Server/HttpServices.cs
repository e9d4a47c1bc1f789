// Stand-in for the game's HTTP services on one port: the game server's ping (CSGameServer/t.jsp), the logger
// and news service (Logger, News/getNews, News/addNews), the SOAP log service (LogServer/service), the movie
// download (west/) and the asset bundles (Android/); /status counts what was asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Xml;

namespace Server
{
	public class HttpServices
	{
		public const int k_MovieVersion = 1;
		public const int k_BundleVersion = 1;
		const string k_Namespace = "http://webservice.service.server.log.mgs.noumena";
		// The fields each log type signs, after app_id and before the secret.
		static readonly Dictionary<string, string[]> s_Signed = new Dictionary<string, string[]>
		{
			{ "log_login", new[] { "user_id", "user_level", "time" } },
			{ "log_game_instruction", new[] { "user_id", "start_time", "end_time", "time" } },
			{ "log_access_game_store", new[] { "user_id", "time" } },
			{ "log_game_payment", new[] { "user_id", "credit", "time" } },
			{ "log_game_live_time", new[] { "user_id", "time" } },
		};

		readonly HttpListener m_Listener = new HttpListener();
		readonly List<Dictionary<string, string>> m_Logs = new List<Dictionary<string, string>>();
		readonly List<JsonObject> m_News = new List<JsonObject>();
		readonly Dictionary<string, int> m_Asked = new Dictionary<string, int>();

		public HttpServices(int port)
		{
			m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			m_Listener.Start();
			Thread serve = new Thread(() =>
			{
				while (m_Listener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = m_Listener.GetContext();
					}
					catch (Exception)
					{
						return;
					}
					Thread request = new Thread(() => Serve(context));
					request.IsBackground = true;
					request.Start();
				}
			});
			serve.IsBackground = true;
			serve.Start();
		}

		public void Stop()
		{
			m_Listener.Stop();
		}

		void Serve(HttpListenerContext context)
		{
			try
			{
				Answer(context);
			}
			catch (Exception e)
			{
				Console.WriteLine("server: " + context.Request.Url.AbsolutePath + ": " + e.Message);
				context.Response.Abort();
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			byte[] answer;
			string type = "text/plain; charset=utf-8";
			lock (GameServer.s_Lock)
			{
				int asked;
				m_Asked.TryGetValue(path, out asked);
				m_Asked[path] = asked + 1;
				if (path == "/CSGameServer/t.jsp")
				{
					answer = Text("ok");
				}
				else if (path == "/Logger")
				{
					answer = context.Request.HttpMethod == "POST" ? Log(Form(body)) : Text(LogLines());
				}
				else if (path == "/News/getNews" || path == "/News/addNews")
				{
					answer = News(path, Form(body));
				}
				else if (path == "/LogServer/service")
				{
					type = "text/xml; charset=utf-8";
					answer = Text(Soap(body));
				}
				else if (path == "/west/MovieVersion.txt")
				{
					answer = Text(k_MovieVersion + "\n");
				}
				else if (path == "/west/ZFC.mp4")
				{
					type = "video/mp4";
					// Sends one line of text naming the movie and its version under the video/mp4
					// type, whereas the game's movie download serves the ZFC.mp4 video itself.
					answer = Text("ZFC.mp4 movie, version " + k_MovieVersion + "\n");
				}
				else if (path.StartsWith("/Android/"))
				{
					answer = Bundles(path.Substring("/Android/".Length));
				}
				else if (path == "/status")
				{
					answer = Text(Status());
				}
				else
				{
					answer = null;
				}
			}
			context.Response.StatusCode = answer == null ? 404 : 200;
			context.Response.ContentType = type;
			answer = answer ?? Text("not found");
			context.Response.ContentLength64 = answer.Length;
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}

		static byte[] Text(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		static Dictionary<string, string> Form(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int equal = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(equal < 0 ? pair : pair.Substring(0, equal));
				form[key] = equal < 0 ? "" : WebUtility.UrlDecode(pair.Substring(equal + 1));
			}
			return form;
		}

		static string Field(Dictionary<string, string> form, string key)
		{
			string value;
			return form.TryGetValue(key, out value) ? value : "";
		}

		static string Md5(string text)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}

		// A log is kept when its type is known and its sign is md5(app_id + signed fields + secret).
		byte[] Log(Dictionary<string, string> form)
		{
			string[] signed;
			if (!s_Signed.TryGetValue(Field(form, "log_type"), out signed))
			{
				return Text("{\"result\":1,\"message\":\"unknown log_type\"}");
			}
			StringBuilder text = new StringBuilder(Field(form, "app_id"));
			foreach (string key in signed)
			{
				text.Append(Field(form, key));
			}
			if (Md5(text + Field(form, "secret")) != Field(form, "sign"))
			{
				return Text("{\"result\":2,\"message\":\"bad sign\"}");
			}
			m_Logs.Add(form);
			return Text("{\"result\":0,\"count\":" + m_Logs.Count + "}");
		}

		// One kept log a line: its type, then its fields.
		string LogLines()
		{
			StringBuilder lines = new StringBuilder();
			foreach (Dictionary<string, string> log in m_Logs)
			{
				lines.Append(Field(log, "log_type"));
				foreach (KeyValuePair<string, string> field in log)
				{
					if (field.Key != "log_type" && field.Key != "secret" && field.Key != "sign")
					{
						lines.Append(' ').Append(field.Key).Append('=').Append(field.Value);
					}
				}
				lines.Append('\n');
			}
			return lines.ToString();
		}

		// addNews keeps an item (title, content, language); getNews answers the items after news_id in the
		// language asked, at most limit of them. Both are signed md5(app_id + secret).
		byte[] News(string path, Dictionary<string, string> form)
		{
			if (Md5(Field(form, "app_id") + Field(form, "secret")) != Field(form, "sign"))
			{
				return Text("{\"result\":2,\"message\":\"bad sign\"}");
			}
			if (path == "/News/addNews")
			{
				m_News.Add(new JsonObject { ["news_id"] = m_News.Count + 1, ["title"] = Field(form, "title"), ["content"] = Field(form, "content"), ["language"] = Field(form, "language") });
				return Text("{\"result\":0,\"news_id\":" + m_News.Count + "}");
			}
			int after, limit;
			int.TryParse(Field(form, "news_id"), out after);
			if (!int.TryParse(Field(form, "limit"), out limit) || limit <= 0)
			{
				limit = int.MaxValue;
			}
			JsonArray news = new JsonArray();
			foreach (JsonObject item in m_News)
			{
				if ((int)item["news_id"] > after && news.Count < limit && (Field(form, "language").Length == 0 || item["language"].ToString() == Field(form, "language")))
				{
					news.Add(item.DeepClone());
				}
			}
			return Text(new JsonObject { ["result"] = 0, ["news"] = news }.ToJsonString());
		}

		// The body's first element names the operation; arg0 holds its data. getUserData takes {"uid":...} and
		// answers, as JSON in a return element, what the logger and the game server keep of that user. Anything
		// else is a SOAP fault (sent with status 200, so that the requestor reads it).
		string Soap(string body)
		{
			string operation = "", argument = null;
			try
			{
				XmlDocument request = new XmlDocument();
				request.XmlResolver = null;
				request.LoadXml(body);
				XmlNodeList bodies = request.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/");
				XmlElement call = bodies.Count > 0 ? bodies[0].FirstChild as XmlElement : null;
				if (call == null)
				{
					return Fault("soap:Client", "no operation in the body");
				}
				operation = call.LocalName;
				XmlElement arg = call["arg0", ""];
				argument = arg == null || arg.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") == "true" ? null : arg.InnerText;
			}
			catch (XmlException e)
			{
				return Fault("soap:Client", "malformed request: " + e.Message);
			}
			if (operation != "getUserData")
			{
				return Fault("soap:Client", "Unknown operation: " + operation);
			}
			JsonObject query = null;
			try
			{
				query = argument == null ? null : JsonNode.Parse(argument) as JsonObject;
			}
			catch (System.Text.Json.JsonException)
			{
			}
			if (query == null || query["uid"] == null)
			{
				return Fault("soap:Client", "getUserData takes {\"uid\":...}");
			}
			string uid = query["uid"].ToString();
			JsonObject user = new JsonObject { ["uid"] = uid };
			int logs = 0;
			string lastLogin = "";
			foreach (Dictionary<string, string> log in m_Logs)
			{
				if (Field(log, "user_id") == uid)
				{
					logs++;
					lastLogin = Field(log, "log_type") == "log_login" ? Field(log, "time") : lastLogin;
				}
			}
			user["logs"] = logs;
			user["last_login"] = lastLogin;
			Account account;
			if (GameServer.s_Accounts.TryGetValue(uid, out account))
			{
				user["role_name"] = account.m_RoleName;
				user["gold"] = account.m_Gold;
				user["silver"] = account.m_Silver;
			}
			return Envelope("<ns2:getUserDataResponse xmlns:ns2=\"" + k_Namespace + "\"><return>" + WebUtility.HtmlEncode(user.ToJsonString()) + "</return></ns2:getUserDataResponse>");
		}

		static string Fault(string code, string text)
		{
			return Envelope("<soap:Fault><faultcode>" + code + "</faultcode><faultstring>" + WebUtility.HtmlEncode(text) + "</faultstring></soap:Fault>");
		}

		static string Envelope(string body)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
		}

		// The bundles are made from the game's own resources: a bundle per folder of src/Resources (but
		// NotAsserBoundlePanels, which stays out of bundles by its name) holding its files, and one of the
		// scenes. DatabaseList.txt names a database per bundle; a database names its bundle, version and assets.
		static byte[] Bundles(string file)
		{
			SortedDictionary<string, string> folders = new SortedDictionary<string, string>();
			foreach (string dir in Directory.GetDirectories(Tables.Root))
			{
				if (Path.GetFileName(dir) != "NotAsserBoundlePanels")
				{
					folders[Path.GetFileName(dir)] = dir;
				}
			}
			folders["Scenes"] = Path.Combine(AppContext.BaseDirectory, "Scenes");
			if (file == "DatabaseList.txt")
			{
				StringBuilder list = new StringBuilder("List(root)\n");
				foreach (string name in folders.Keys)
				{
					list.Append(name).Append(".txt\t").Append(name.ToLowerInvariant()).Append(".unity3d\n");
				}
				return Text(list.ToString());
			}
			foreach (KeyValuePair<string, string> folder in folders)
			{
				string[] files = Directory.GetFiles(folder.Value);
				Array.Sort(files, StringComparer.Ordinal);
				if (file == folder.Key + ".txt")
				{
					StringBuilder database = new StringBuilder("Database(" + folder.Key + ")\n");
					database.Append("bundle\t").Append(folder.Key.ToLowerInvariant()).Append(".unity3d\n");
					database.Append("version\t").Append(k_BundleVersion).Append('\n');
					foreach (string path in files)
					{
						database.Append(folder.Key == "Scenes" ? "scene\tAssets/Scenes/" : "asset\tAssets/Resources/" + folder.Key + "/").Append(Path.GetFileName(path)).Append('\n');
					}
					return Text(database.ToString());
				}
				if (file == folder.Key.ToLowerInvariant() + ".unity3d")
				{
					MemoryStream bundle = new MemoryStream();
					using (ZipArchive zip = new ZipArchive(bundle, ZipArchiveMode.Create, true))
					{
						foreach (string path in files)
						{
							zip.CreateEntryFromFile(path, folder.Key + "/" + Path.GetFileName(path));
						}
					}
					return bundle.ToArray();
				}
			}
			return null;
		}

		// A line per path asked for, with how many times, then the counts of accounts and logs.
		string Status()
		{
			StringBuilder status = new StringBuilder();
			foreach (KeyValuePair<string, int> asked in m_Asked)
			{
				status.Append(asked.Key).Append(' ').Append(asked.Value).Append('\n');
			}
			status.Append("accounts ").Append(GameServer.s_Accounts.Count).Append('\n');
			status.Append("logs ").Append(m_Logs.Count).Append('\n');
			return status.ToString();
		}
	}
}
