// Stand-in for Prime31's Facebook plug-in (old global-namespace build) and the Facebook service behind it: the user
// signed in on this device is the one FACEBOOK_USER names, "id:name[,id:name...]" (the first is the user, the rest
// are the friends); with none set, sign-in fails. The session is kept in the app's data folder, as the SDK keeps its
// token. Pictures are blank art; dialogs and posts are recorded and logged.
#pragma warning disable 0067
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class P31Error
{
	public string message;
}

public class FacebookFriend
{
	public string id;
	public string name;
}

public class FacebookFriendsResult
{
	public List<FacebookFriend> data = new List<FacebookFriend>();
}

public class Facebook
{
	static Facebook s_Instance;
	// What the user posted or sent through a dialog, in order.
	internal static readonly List<Dictionary<string, object>> s_Posts = new List<Dictionary<string, object>>();

	public static Facebook instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new Facebook();
			}
			return s_Instance;
		}
	}

	// Pictures are blank art named after the user, answered as a download would be.
	public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
	{
		Texture2D picture = new Texture2D(50, 50, TextureFormat.RGB24, false);
		picture.name = userId;
		FacebookManager.Answer(() => completionHandler(picture));
	}

	public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
	{
		FacebookFriendsResult result = new FacebookFriendsResult();
		// A failed request answers the error and no result.
		if (!FacebookAndroid.isSessionValid())
		{
			FacebookManager.Answer(() => completionHandler("An active access token must be used to query information about the current user.", null));
			return;
		}
		result.data.AddRange(FacebookAndroid.Friends());
		FacebookManager.Answer(() => completionHandler(null, result));
	}

	// "me" (or the user's id) is the user, a friend's id is that friend; anything else is not found.
	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		if (!FacebookAndroid.isSessionValid())
		{
			FacebookManager.Answer(() => completionHandler("An active access token must be used to query information about the current user.", null));
			return;
		}
		List<FacebookFriend> people = FacebookAndroid.People();
		FacebookFriend found = path == "me" ? people[0] : people.Find(person => person.id == path);
		if (found == null)
		{
			FacebookManager.Answer(() => completionHandler("Unsupported get request: " + path, null));
			return;
		}
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["id"] = found.id;
		result["name"] = found.name;
		FacebookManager.Answer(() => completionHandler(null, result));
	}

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		Dictionary<string, object> post = new Dictionary<string, object>();
		post["message"] = message;
		post["image"] = image.Length + " bytes";
		Post(post, completionHandler);
	}

	public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
	{
		Dictionary<string, object> post = new Dictionary<string, object>();
		post["message"] = message;
		post["link"] = link;
		post["name"] = linkName;
		Post(post, completionHandler);
	}

	static void Post(Dictionary<string, object> post, Action<string, object> completionHandler)
	{
		if (!FacebookAndroid.isSessionValid())
		{
			FacebookManager.Answer(() => completionHandler("An active access token must be used to post.", null));
			return;
		}
		post["id"] = FacebookAndroid.People()[0].id + "_" + (s_Posts.Count + 1);
		s_Posts.Add(post);
		Debug.Log("Facebook post: " + MiniJSON.jsonEncode(post));
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["id"] = post["id"];
		FacebookManager.Answer(() => completionHandler(null, result));
	}
}

public static class FacebookAndroid
{
	internal static long s_Requests;

	// The open session's file: its access token, then the permissions granted, one a line.
	static string SessionFile
	{
		get { return Path.Combine(Application.persistentDataPath, "FacebookSession.txt"); }
	}

	// The user, then the friends, as FACEBOOK_USER names them (empty when it names nobody).
	internal static List<FacebookFriend> People()
	{
		List<FacebookFriend> people = new List<FacebookFriend>();
		string setting = Environment.GetEnvironmentVariable("FACEBOOK_USER");
		foreach (string entry in (setting ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = entry.Split(':', 2);
			FacebookFriend person = new FacebookFriend();
			person.id = parts[0].Trim();
			person.name = parts.Length > 1 ? parts[1].Trim() : person.id;
			people.Add(person);
		}
		return people;
	}

	internal static List<FacebookFriend> Friends()
	{
		List<FacebookFriend> people = People();
		return people.GetRange(1, people.Count - 1);
	}

	public static void init(bool printKeyHash = true)
	{
		Debug.Log("FacebookAndroid.init");
	}

	public static bool isSessionValid()
	{
		return File.Exists(SessionFile) && People().Count > 0;
	}

	public static string getAccessToken()
	{
		return isSessionValid() ? File.ReadAllLines(SessionFile)[0] : string.Empty;
	}

	public static List<object> getSessionPermissions()
	{
		List<object> permissions = new List<object>();
		if (isSessionValid())
		{
			string[] lines = File.ReadAllLines(SessionFile);
			permissions.AddRange(new List<string>(lines).GetRange(1, lines.Length - 1));
		}
		return permissions;
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		if (People().Count == 0)
		{
			FacebookManager.Answer(() => FacebookManager.LoginFailed("No Facebook user is signed in on this device."));
			return;
		}
		List<string> lines = new List<string>(permissions);
		lines.Insert(0, Guid.NewGuid().ToString("N"));
		File.WriteAllLines(SessionFile, lines);
		FacebookManager.Answer(FacebookManager.SessionOpened);
	}

	public static void logout()
	{
		File.Delete(SessionFile);
	}

	// The user sends the app request to the one named in "to", else to every friend; the answer gives the request id, then them.
	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		if (!isSessionValid())
		{
			FacebookManager.Answer(() => FacebookManager.DialogFailed("The dialog needs an open session."));
			return;
		}
		List<string> to = new List<string>();
		if (options.ContainsKey("to"))
		{
			to.Add(options["to"]);
		}
		else
		{
			foreach (FacebookFriend friend in Friends())
			{
				to.Add(friend.id);
			}
		}
		Dictionary<string, object> post = new Dictionary<string, object>();
		foreach (KeyValuePair<string, string> option in options)
		{
			post[option.Key] = option.Value;
		}
		post["dialog"] = dialogType;
		post["to"] = string.Join(",", to);
		Facebook.s_Posts.Add(post);
		Debug.Log("Facebook dialog: " + MiniJSON.jsonEncode(post));
		string url = "fbconnect://success?request=" + (++s_Requests + 100000000000000L);
		for (int i = 0; i < to.Count; i++)
		{
			url += "&to%5B" + i + "%5D=" + to[i];
		}
		FacebookManager.Answer(() => FacebookManager.DialogCompleted(url));
	}
}

public class FacebookManager : MonoBehaviour
{
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<P31Error> dialogFailedEvent;
	public static event Action<object> graphRequestCompletedEvent;
	public static event Action<P31Error> graphRequestFailedEvent;
	public static event Action<bool> facebookComposerCompletedEvent;
	public static event Action<P31Error> reauthorizationFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<P31Error> shareDialogFailedEvent;
	public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;

	static FacebookManager s_Manager;
	const float k_RoundTrip = 0.5f;

	static FacebookManager()
	{
		Engine.Resetting += Reset;
	}

	// A new start of the game is a new process: no listeners, posts or requests of the run before; the session
	// kept in the data folder stays, as the SDK keeps its token.
	static void Reset()
	{
		sessionOpenedEvent = null;
		loginFailedEvent = null;
		dialogCompletedWithUrlEvent = null;
		dialogFailedEvent = null;
		graphRequestCompletedEvent = null;
		graphRequestFailedEvent = null;
		facebookComposerCompletedEvent = null;
		reauthorizationFailedEvent = null;
		reauthorizationSucceededEvent = null;
		shareDialogFailedEvent = null;
		shareDialogSucceededEvent = null;
		s_Manager = null;
		Facebook.s_Posts.Clear();
		FacebookAndroid.s_Requests = 0;
	}

	// The plug-in's answers arrive through this object after a round trip to the service.
	internal static void Answer(Action answer)
	{
		if (s_Manager == null)
		{
			GameObject manager = new GameObject("FacebookManager");
			DontDestroyOnLoad(manager);
			s_Manager = manager.AddComponent<FacebookManager>();
		}
		s_Manager.StartCoroutine(NextFrame(answer));
	}

	static System.Collections.IEnumerator NextFrame(Action answer)
	{
		float sent = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < sent + k_RoundTrip)
		{
			yield return null;
		}
		answer();
	}

	internal static void SessionOpened()
	{
		if (sessionOpenedEvent != null)
		{
			sessionOpenedEvent();
		}
	}

	internal static void DialogCompleted(string url)
	{
		if (dialogCompletedWithUrlEvent != null)
		{
			dialogCompletedWithUrlEvent(url);
		}
	}

	internal static void LoginFailed(string message)
	{
		if (loginFailedEvent != null)
		{
			loginFailedEvent(Error(message));
		}
	}

	internal static void DialogFailed(string message)
	{
		if (dialogFailedEvent != null)
		{
			dialogFailedEvent(Error(message));
		}
	}

	static P31Error Error(string message)
	{
		P31Error error = new P31Error();
		error.message = message;
		return error;
	}
}
