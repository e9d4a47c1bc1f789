/*
 * Runs the login button. A Facebook button starts the Facebook login and waits for its result
 * events. On success it hands the Facebook id, password and name to m_Login.Login. Any other type
 * calls Login at once with empty strings. The static s_IsWatitLogin flag is shared by every
 * instance and blocks new clicks while a Facebook login is pending.
 */
using UnityEngine;

public class CSLoginButton : MonoBehaviour {
	
	public CSLogin m_Login ;
	public CSLoginType m_Type ;
	/// <summary>
	/// Static, so one pending Facebook login blocks every login button; Awake resets it when a
	/// button is created.
	/// </summary>
	public static bool s_IsWatitLogin = false ;
	// Use this for initialization
	void Awake(){
		s_IsWatitLogin = false ;
	}
	
	void OnDestroy(){
		//Unregister a login still pending
		CSFacebookScript.onGraphRequestCompleted -= LoginOK ;
		CSFacebookScript.onLoginFailed -= LoginFail ;
	}
	
	void OnClick () {
		//is waiting login , don't login again
		if( s_IsWatitLogin ){
			return ;
		}
		
		if( m_Type == CSLoginType.Facebook ){
			CSLog.Instance.ShowLog("CSLoginButton facebook login");
			s_IsWatitLogin = true ;
			//=== init facebook 
			CSFacebookScript.onGraphRequestCompleted += LoginOK ;
			CSFacebookScript.onLoginFailed += LoginFail ;
			//== call facebook login
			CSFacebookScript.CallFBLogin();
		}else{
			CSLog.Instance.ShowLog("fast login");
			s_IsWatitLogin = false ;
			//=== Login 
			m_Login.Login( m_Type , string.Empty , string.Empty , string.Empty );
		}
	}
	
	void LoginOK(string text){
		CSLog.Instance.ShowLog("Login facebook ok");
		
		s_IsWatitLogin = false ;
		//Unregister
		CSFacebookScript.onGraphRequestCompleted -= LoginOK ;
		CSFacebookScript.onLoginFailed -= LoginFail ;
		//Login
		m_Login.Login( m_Type , CSFacebookScript.facebookID , CSFacebookScript.facebookPassword , CSFacebookScript.facebookName );
	}
	
	void LoginFail(string text){
		CSMessage.Instance.ShowButtonTextKey( "Message_LoginFacebookFail");
		//Show login fail message 
		CSLog.Instance.ShowLog("Login facebook fail "+text);
		s_IsWatitLogin = false ;
		//Unregister
		CSFacebookScript.onGraphRequestCompleted -= LoginOK ;
		CSFacebookScript.onLoginFailed -= LoginFail ;
	}
}
