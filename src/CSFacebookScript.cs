/*
 * Wraps the Prime31 Facebook Android plugin in one persistent Unity component that logs in,
 * fetches the user's id and name, lists and invites friends, and posts messages or a screen
 * capture. Awake sets a static instance and keeps it across scene loads, and Start initializes the
 * plugin when no session is valid. OnEnable hooks the plugin's events and forwards them to the
 * static events here, which pass null on success and an error message on failure. Results of the
 * "me" graph request go into the static facebookID and facebookName properties. Callbacks for
 * friend lists and invites are held in fields until their result arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;


public class CSFacebookScript : MonoBehaviour
{
	/// <summary>
	/// Set to true only after a graph request succeeds and its listeners have been raised; nothing
	/// here resets it.
	/// </summary>
	public  static bool s_IsInitial = false ;
	/// <summary>
	/// Sent as app_id in the invite dialog built by InviteFriend.
	/// </summary>
	public static string facebookId = "YOUR_FACEBOOK_APP_ID";
	public static string facebookPassword = "YOUR_FACEBOOK_PASSWORD";

	/// <summary>
	/// Filled from the "id" key of a successful graph response, and left unchanged when that key is
	/// absent.
	/// </summary>
	public static string facebookID { get; set;}
	public static string facebookName { get; set;}
	public static string accessToken { get; set; }

	public static bool hasPublishPermission { get; set; }
	public static bool hasPublishActions { get; set; }


	/// <summary>
	/// Raised with null when a session opens; onLoginFailed carries the plugin's error message
	/// instead.
	/// </summary>
	public static event Action<string> onLoginCompleted;
	public static event Action<string> onLoginFailed;
	/// <summary>
	/// Raised only when reauthorization fails, with the error message; on success a fresh "me"
	/// request is made instead.
	/// </summary>
	public static event Action<string> onReauthorizeCompleted;
	public static event Action<string> onGraphRequestCompleted;
	public static event Action<string, string, Texture2D> onGetProfilePictureCompleted;
	public static event Action<string> onPostCompleted;	

	protected static CSFacebookScript s_Instance;    
	/// <summary>
	/// Each holds one pending callback: a new request replaces an unfinished one, and each is
	/// cleared after it is called once.
	/// </summary>
	private Action<ArrayList> onGetFriendsCompleted;	
	private Action<ArrayList> onInviteFriendsCompleted;
	protected string m_FacebookID = string.Empty;
	/// <summary>
	/// Guards ShareCardPicture against overlapping captures.
	/// </summary>
	protected bool m_PictureSharing = false;

	public string FacebookID
	{
		get { return m_FacebookID; }
		set { m_FacebookID = value; }
	}

	public bool PictureSharing
	{
		get { return m_PictureSharing; }
		set { m_PictureSharing = value; }
	}

	public static CSFacebookScript Instance
	{
		get { return s_Instance; }
	}

	//Awake is always called before any Start functions
	void Awake()
	{
		if (s_Instance == null)
		{
			//if not, set instance to this
			s_Instance = this;
		}
		else
		{
			Debug.Log("Only one can be instance!!!");
			Destroy(this.gameObject);
		}
		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad(this.gameObject);
	}
	// Use this for initialization
	void Start ()
	{
		// When a session is already valid, the plugin is not initialized again here.
		if(!IsSessionValid())
		{
			CallFBInit();
		}
	}
	void OnDestroy()
	{
		//clear the instance, unless this is a copy that Awake destroyed
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	#region NativePlugin

	/// <summary>
	/// Each handler added here has a matching removal in OnDisable, so only an enabled instance
	/// receives plugin callbacks; keep the two lists in step.
	/// </summary>
	void OnEnable()
	{
		// Listen to all-things Facebook events
		FacebookManager.sessionOpenedEvent += OnSessionOpenedEvent;
		FacebookManager.loginFailedEvent += OnLoginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent += OnDialogCompletedEvent;
		FacebookManager.dialogFailedEvent += OnDialogFailedEvent;
		FacebookManager.graphRequestCompletedEvent += OnGraphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent += OnFacebookCustomRequestFailed;
		FacebookManager.facebookComposerCompletedEvent += OnFacebookComposerCompletedEvent;
		FacebookManager.reauthorizationFailedEvent += OnReauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += OnReauthorizationSucceededEvent;
		FacebookManager.shareDialogFailedEvent += OnShareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent += OnShareDialogSucceededEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all event handlers
		FacebookManager.sessionOpenedEvent -= OnSessionOpenedEvent;
		FacebookManager.loginFailedEvent -= OnLoginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent -= OnDialogCompletedEvent;
		FacebookManager.dialogFailedEvent -= OnDialogFailedEvent;
		FacebookManager.graphRequestCompletedEvent -= OnGraphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent -= OnFacebookCustomRequestFailed;
		FacebookManager.facebookComposerCompletedEvent -= OnFacebookComposerCompletedEvent;
		FacebookManager.reauthorizationFailedEvent -= OnReauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= OnReauthorizationSucceededEvent;
		FacebookManager.shareDialogFailedEvent -= OnShareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent -= OnShareDialogSucceededEvent;

	}

	public void CallFBInit()
	{
		CSLog.Instance.ShowLog("CallFBInit");
		FacebookAndroid.init(true);
	}

	public void ShareCardPicture(Texture2D texture, string message, Action<string, object> completeHandler)
	{
		// A request made while a capture is running is dropped silently, and its handler is never
		// called.
		if (m_PictureSharing)
			return;

		m_PictureSharing = true;
		StartCoroutine(ShareCardPictureRoutine(message, completeHandler));
	}
	
	protected IEnumerator ShareCardPictureRoutine(string message, Action<string, object> completeHandler)
	{
		// The capture buffer matches the full screen size at the moment the routine starts.
		Texture2D _texture2d = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		
		if (_texture2d == null)
			yield break;
		
		// The frame buffer is read once the frame is drawn.
		yield return new WaitForEndOfFrame();
		_texture2d.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		_texture2d.Apply();
		
		// The output texture has the capture's width and height swapped, and each output pixel (i,
		// j) is read from the capture at (-j, i).
		Texture2D _NewTexture2d = new Texture2D(_texture2d.height, _texture2d.width, TextureFormat.RGB24, false);
		
		for (int i = 0; i < _NewTexture2d.width; i ++)
		{
			for(int j =0; j < _NewTexture2d.height; j ++)
			{
				_NewTexture2d.SetPixel(i, j, _texture2d.GetPixel(-j, i));
			}
		}
		// The busy flag is cleared one frame after the post starts, not when completeHandler runs,
		// so a new share can begin while this upload is still pending.
		Facebook.instance.postImage(_NewTexture2d.EncodeToPNG(), message, completeHandler);
		yield return null;
		
		_texture2d = null;
		_NewTexture2d = null;
		m_PictureSharing = false;
		
		yield return null;
	}

    public void CallFBLogout()
    {
        CSLog.Instance.ShowLog("CallFBLogout");
        FacebookAndroid.logout();
    }

	public static void CallFBLogin()
	{
		CSLog.Instance.ShowLog("CallFBLogin");
		// With a valid session no login is attempted, so neither a session-opened event nor
		// onLoginCompleted follows from this call.
		if(IsSessionValid())
		{
			CSLog.Instance.ShowLog("IsSession Valid");
			return;
		}
        
		// Only read permissions are requested here.
		string[] list = new string[] { "email", "user_birthday", "user_friends" };
        FacebookAndroid.loginWithReadPermissions(list);

	}

	/// <summary>
	/// Defaults to the current user's "me" node; the callback reads the result as a dictionary to
	/// get the id and name.
	/// </summary>
	public static void GraphRequest(string path = "me")
	{
		CSLog.Instance.ShowLog("Begin GraphRequest");
		Facebook.instance.graphRequest(path, (error, result) =>
			                               {
			if(error != null)
			{
				Debug.LogError(error);
				// Listeners are raised only when at least one is attached; the error is logged
				// either way.
				if(onGraphRequestCompleted != null)
				{
					CSLog.Instance.ShowLog("GraphRequest Error!!");
					onGraphRequestCompleted(error);
				}
			}
			else
			{
				CSLog.Instance.ShowLog("GraphRequest Finish!!");
				Utils.logObject(result);
				var dict = result as Dictionary<string, object>;
				if(dict.ContainsKey("id"))
				{
					facebookID = dict["id"].ToString();
				}
				if(dict.ContainsKey("name"))
				{
					facebookName = dict["name"].ToString();
				}

				if(onGraphRequestCompleted != null)
				{
					onGraphRequestCompleted(null);
				}

					
				s_IsInitial = true ;
			}

		});
	}
	
	public void InviteFriend(Action<ArrayList> InviteFriendsCompleted, string MessageKey, string To = "")
	{
		Dictionary<string,string> info;
		info = new Dictionary<string, string>{
			{"app_id", facebookId},
			{"message", Localization.Localize(MessageKey)}
		};

		// With the default empty To, the recipient is left out of the dialog parameters.
		if(To != string.Empty)
		{
			info.Add("to", To);
		}
		// Held until OnDialogCompletedEvent parses the dialog's result URL.
		onInviteFriendsCompleted = InviteFriendsCompleted;
		FacebookAndroid.showDialog("apprequests", info);
	}

	public void PostMessageWithLink(string message, string link, string linkName ,Action<string, object> completionHandler)
	{
		Facebook.instance.postMessageWithLink(message, link, linkName, completionHandler);
	}
	
	public void GetAllFriendData(Action<ArrayList> GetFriendsCompleted)
	{
		onGetFriendsCompleted = GetFriendsCompleted;
		Facebook.instance.getFriends(OnGetFriendsComplete);
	}
	
	void OnGetFriendsComplete(string error, FacebookFriendsResult result)
	{
		// On error the callback still receives this list, empty.
		ArrayList friendList = new ArrayList ();
		if (error != null)
		{
			CSLog.Instance.ShowLog (error);
		}
		else
		{
			foreach(FacebookFriend fb in result.data) {
				CSFacebookFriend cs = new CSFacebookFriend();
				cs.id = fb.id;
				cs.name = fb.name;
				friendList.Add(cs);
				CSLog.Instance.ShowLog(cs.id +" "+ cs.name);
			}
		}
		if(onGetFriendsCompleted != null)
		{
			onGetFriendsCompleted(friendList);
			onGetFriendsCompleted = null;
		}

	}

	//==========================================================

	public static bool IsSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}

	public static string GetAccessToken()
	{
		return FacebookAndroid.getAccessToken();
	}

	public static List<object> GetSessionPermissions()
	{
		return FacebookAndroid.getSessionPermissions();
	}

	void OnSessionOpenedEvent()
	{
		CSLog.Instance.ShowLog("Successfully logged in to Facebook, IsSessionValid:" + IsSessionValid());
		accessToken = GetAccessToken();

		// onLoginCompleted is raised right after this request starts; listeners that need
		// facebookID or facebookName should wait for onGraphRequestCompleted.
		GraphRequest("me");

		if(onLoginCompleted != null)
		{
			onLoginCompleted(null);
		}

	}
	void OnLoginFailedEvent(P31Error error)
	{
		CSLog.Instance.ShowLog("Facebook login failed: " + error.message);
		if(onLoginFailed != null)
		{
			onLoginFailed(error.message);
		}
	}

	
	public void OnDialogCompletedEvent(string url)
	{
		CSLog.Instance.ShowLog("dialogCompletedEvent: " + url);
		// With no URL the invite callback is neither called nor cleared, so it stays pending for
		// the next dialog.
		if(url == null)
		{
			CSLog.Instance.ShowLog("no invite");
		}
		else
		{
			// The result URL is split on '=' and '&', and values that parse as a long are reported
			// as friend ids in string form, except the value of "request" (the request's own id).
			char[] charSeparators = new char[] { '=', '&'};
			ArrayList Lst_result = new ArrayList();
			string[] result = url.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries);
			
			long temp;
			
			for(int i=1; i<result.Length;i++)
			{
				if(!result[i-1].EndsWith("request") && long.TryParse(result[i], out temp))
				{
					CSLog.Instance.ShowLog(temp.ToString());
					Lst_result.Add(temp.ToString());
				}
			}
			if(onInviteFriendsCompleted != null)
			{
				onInviteFriendsCompleted(Lst_result);
				onInviteFriendsCompleted = null;
			}	
		}

	}
	
	void OnDialogFailedEvent(P31Error error)
	{
		CSLog.Instance.ShowLog("dialogFailedEvent: " + error.message);
    }

	void OnFacebokDialogCompleted()
	{
		CSLog.Instance.ShowLog("facebokDialogCompleted");
	}

	void OnGraphRequestCompletedEvent(object obj)
	{
		CSLog.Instance.ShowLog("graphRequestCompletedEvent");
		
		Utils.logObject(obj);
	}
	
	void OnFacebookCustomRequestFailed(P31Error error)
	{
		CSLog.Instance.ShowLog("facebookCustomRequestFailed failed: " + error.message);
	}
	
	void OnFacebookComposerCompletedEvent(bool didSucceed)
	{
		CSLog.Instance.ShowLog("facebookComposerCompletedEvent did succeed: " + didSucceed);
	}
	
	void OnReauthorizationSucceededEvent()
	{
		CSLog.Instance.ShowLog("reauthorizationSucceededEvent");
		// A successful reauthorization refreshes facebookID and facebookName through the same "me"
		// request used after login.
		GraphRequest("me");
	}
	
	void OnReauthorizationFailedEvent(P31Error error)
	{
		CSLog.Instance.ShowLog("reauthorizationFailedEvent: " + error.message);
		if(onReauthorizeCompleted != null)
		{
			onReauthorizeCompleted(error.message);
		}
	}
	
	void OnShareDialogFailedEvent(P31Error error)
	{
		CSLog.Instance.ShowLog("shareDialogFailedEvent: " + error.message);
	}
	
	void OnShareDialogSucceededEvent(Dictionary<string, object> dict)
	{
		CSLog.Instance.ShowLog("shareDialogSucceededEvent");
		Utils.logObject(dict);
	}

	#endregion

}

public class CSFacebookFriend
{
	public string id;
	public string name;
}
