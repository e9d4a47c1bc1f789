/*
 * Sends game event records (login, tutorial, store visit, payment, play time) and a news query to
 * an HTTP service as form posts. Each public call builds a WWWForm holding the app id, the secret,
 * a log_type and its own fields, adds an MD5 sign, and starts the POST coroutine. The result goes
 * to a callback that only logs it. The component must be on an awake GameObject, because Awake
 * sets the shared instance and the coroutines run on it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;


public class CSElnerelAPI : MonoBehaviour 
{
	

	
	/// <summary>
	/// Only Awake sets this, so if several components exist, the last one to wake wins.
	/// </summary>
	private static CSElnerelAPI s_Instance;
	public  string m_appid = string.Empty;
	public  string m_secret = string.Empty;
	public  string m_URL = "http://logger-service.example/Logger";
	

	
	
	
	//拿自己
	public static CSElnerelAPI Instance
	{
		get
		{
			// Logs the error but still returns null, so dereferencing Instance before Awake throws
			// a NullReferenceException.
			if (s_Instance == null)
			{
				Debug.LogError("You Must Add This Script To GameObject");
			}
			return s_Instance;
		}
	}
	
	public void Awake()
	{
		s_Instance = this;		
	}
	
	//裡面啥事都不會做
	public void NullFunction()
	{
	}
	
	
	
	
	
	
	/// <summary>
	/// Login Function.
	/// </summary>
	/// <param name="user_id">User_id.</param>
	/// <param name="time">Time.</param>
	public void login(string user_id,string time)
	{
		Debug.Log("API login");
		
		string url = m_URL;
		
		// Every login is reported with level "1", and that same value goes into both the sign and
		// the form.
		string user_level = "1";
		
		// The sign is the MD5 of the values joined in a fixed order with no separators. For
		// example, app id "a", user "u", level "1", time "t" and secret "s" hash the string
		// "au1ts".
		string sign = getMD5String(m_appid+user_id+user_level+time+m_secret);
		
		WWWForm form = new WWWForm();
		form.AddField("app_id", m_appid);
		form.AddField("secret", m_secret);
		form.AddField("log_type", "log_login");
		form.AddField("user_id", user_id);		
		form.AddField("user_level", user_level);
		form.AddField("time", time);
		form.AddField("sign", sign);
		
		StartCoroutine(POST(url, form,loginResult));
	}
	/// <summary>
	/// Login Callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void loginResult(string result)
	{
		ShowPostResult(result,"login");
	}
	
	
	
	
	
	/// <summary>
	/// Upload Tutorial Information.
	/// </summary>
	/// <param name="user_id">User_id.</param>
	/// <param name="start_time">Start_time.</param>
	/// <param name="end_time">End_time.</param>
	/// <param name="time">Time.</param>
	public void tutorial_record(string user_id,string start_time,string end_time ,string time)
	{
		
		Debug.Log("API tutorial_record");
		string url = m_URL;
		
		WWWForm form = new WWWForm();
		form.AddField("app_id", m_appid);
		form.AddField("secret", m_secret);
		form.AddField("log_type", "log_game_instruction");
		
		// The sign order here is app id, user, start time, end time, time, secret; the order in
		// which fields are added to the form does not affect it.
		string sign = getMD5String(m_appid+user_id+start_time+end_time+time+m_secret);
		form.AddField("sign", sign);
		
		form.AddField("user_id", user_id);
		form.AddField("start_time", start_time);
		form.AddField("end_time", end_time);
		form.AddField("time", time);
		
		StartCoroutine(POST(url, form,tutorial_recordResult));
	}
	/// <summary>
	/// Tutorial_record Callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void tutorial_recordResult(string result)
	{
		ShowPostResult(result,"tutorial_record");
	}
	
	
	
	
	
	/// <summary>
	/// Enter Store Information.
	/// </summary>
	/// <param name="user_id">User_id.</param>
	/// <param name="time">Time.</param>
	public void enter_store(string user_id,string time)
	{
		
		Debug.Log("API enter_store");
		string url = m_URL;
		
		WWWForm form = new WWWForm();
		form.AddField("app_id", m_appid);
		form.AddField("secret", m_secret);
		form.AddField("log_type", "log_access_game_store");
		
		// For equal user and time this produces the same sign as updateGameTime, so only log_type
		// tells the two records apart.
		string sign = getMD5String(m_appid+user_id+time+m_secret);
		form.AddField("sign", sign);
		
		form.AddField("user_id", user_id);
		form.AddField("time", time);
		
		StartCoroutine(POST(url, form,enter_storeResult));
	}
	/// <summary>
	/// Enter_Store Callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void enter_storeResult(string result)
	{
		ShowPostResult(result,"enter_store");
	}
	
	
	
	
	
	/// <summary>
	/// Buy Money Information.
	/// </summary>
	/// <param name="user_id">User_id.</param>
	/// <param name="credit">Credit.</param>
	/// <param name="time">Time.</param>
	public void buyMoney(string user_id,string credit ,string time)
	{
		
		Debug.Log("API buyMoney");
		string url = m_URL;
		
		WWWForm form = new WWWForm();
		form.AddField("app_id", m_appid);
		form.AddField("secret", m_secret);
		form.AddField("log_type", "log_game_payment");
		
		// credit is hashed as text, so its exact formatting ("10" versus "10.0") changes the sign.
		string sign = getMD5String(m_appid+user_id+credit+time+m_secret);
		form.AddField("sign", sign);
		
		form.AddField("user_id", user_id);
		form.AddField("credit", credit);
		form.AddField("time", time);
		
		StartCoroutine(POST(url, form,buyMoneyResult));
	}
	/// <summary>
	/// buyMoney Callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void buyMoneyResult(string result)
	{
		ShowPostResult(result,"buyMoney");
	}
	
	
	
	/// <summary>
	/// Update UseTime Of Game.
	/// </summary>
	/// <param name="user_id">User_id.</param>
	/// <param name="time">Time.</param>
	public void updateGameTime(string user_id,string time)
	{
		
		Debug.Log("API updateGameTime");
		string url = m_URL;
		
		WWWForm form = new WWWForm();
		form.AddField("app_id", m_appid);
		form.AddField("secret", m_secret);
		form.AddField("log_type", "log_game_live_time");
		
		string sign = getMD5String(m_appid+user_id+time+m_secret);
		form.AddField("sign", sign);
		
		form.AddField("user_id", user_id);
		form.AddField("time", time);
		
		StartCoroutine(POST(url, form,updateGameTimeResult));
	}
	/// <summary>
	/// updateGameTime Callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void updateGameTimeResult(string result)
	{
		ShowPostResult(result,"updateGameTime");
	}
	

	/// <summary>
	/// Get news of game.
	/// </summary>
	/// <param name="news_id">News_id.</param>
	/// <param name="limit">Limit.</param>
	/// <param name="language">Language.</param>
	public void check_Board(string news_id,string limit, string language)
	{
		
		Debug.Log("API check_Board");
		// Replaces the last path segment of m_URL, so a URL ending in "/Logger" becomes one ending
		// in "/News/getNews". m_URL must contain a '/'; otherwise LastIndexOf returns -1 and
		// Substring throws.
		string url = m_URL.Substring(0, m_URL.LastIndexOf('/')) + "/News/getNews";
		
		WWWForm form = new WWWForm();
		form.AddField("app_id", m_appid);
		form.AddField("secret", m_secret);
		// This sign covers only the app id and the secret, not news_id, limit or language.
		string sign = getMD5String(m_appid+m_secret);
		form.AddField("sign", sign);
		form.AddField("news_id", news_id);
		form.AddField("limit", limit);
		form.AddField("language", language);

		StartCoroutine(POST(url, form,check_BoardResult));
	}
	/// <summary>
	/// check_Board Callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void check_BoardResult(string result)
	{

		ShowPostResult(result,"check_Board");
	}







	
	//发送
	private IEnumerator POST(string url, WWWForm form, Action<string> resultHandler) 
	{
		WWW www = new WWW(url, form);
		yield return www;
		if (string.IsNullOrEmpty(www.error) == false)
		{
			if (resultHandler != null)
			{
				resultHandler(www.error);
			}
		}
		else
		{
			if (resultHandler != null)
			{
				resultHandler(www.text);
			}
		}
	}
	
	
	
	
	
	
	
	//仿MD5
	protected string getMD5String(string original)
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		// The input is encoded as UTF-8 first, so non-ASCII ids are hashed as their UTF-8 bytes.
		byte[] byteHash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(original));
		// ComputeHash returns 16 bytes, which BitConverter renders as "AB-CD-…". Removing the
		// dashes and lowering the case gives 32 lowercase hex characters.
		return System.BitConverter.ToString(byteHash).Replace("-", string.Empty).ToLower();
	}
	public void ShowPostResult(string result,string text)
	{
		// Every result callback ends here, so results are only logged and never parsed.
		Debug.Log("API " + text +" "+result);
	}
}
