// Stand-in for Prime31's Facebook plug-in (old global-namespace build): its calls and events; the service answering comes later.
#pragma warning disable 0067
using System;
using System.Collections.Generic;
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

	// Pictures are blank art named after the user, answered on the next frame as a download would be.
	public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
	{
		Texture2D picture = new Texture2D(50, 50, TextureFormat.RGB24, false);
		picture.name = userId;
		FacebookManager.Answer(() => completionHandler(picture));
	}

	public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
	{
		throw new NotImplementedException("Facebook.getFriends");
	}

	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		throw new NotImplementedException("Facebook.graphRequest");
	}

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		throw new NotImplementedException("Facebook.postImage");
	}

	public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
	{
		throw new NotImplementedException("Facebook.postMessageWithLink");
	}
}

public static class FacebookAndroid
{
	public static void init(bool printKeyHash = true)
	{
		throw new NotImplementedException("FacebookAndroid.init");
	}

	public static bool isSessionValid()
	{
		throw new NotImplementedException("FacebookAndroid.isSessionValid");
	}

	public static string getAccessToken()
	{
		throw new NotImplementedException("FacebookAndroid.getAccessToken");
	}

	public static List<object> getSessionPermissions()
	{
		throw new NotImplementedException("FacebookAndroid.getSessionPermissions");
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		throw new NotImplementedException("FacebookAndroid.loginWithReadPermissions");
	}

	public static void logout()
	{
		throw new NotImplementedException("FacebookAndroid.logout");
	}

	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		throw new NotImplementedException("FacebookAndroid.showDialog");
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

	// The plug-in's answers arrive through this object on a later frame.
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
		yield return null;
		answer();
	}
}
