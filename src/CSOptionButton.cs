/*
 * Option menu buttons for linking the account to Facebook and inviting friends; producer and help
 * buttons do nothing on click. Start shows or hides m_Button according to the login type. The
 * Binding button runs a Facebook login, sends the id and token to the server as
 * accountBindingFBIDC2S, and handles the accountBindingFBIDS2C reply. It registers as a socket
 * message receiver in Awake and removes itself in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class CSOptionButton : MonoBehaviour {
	
	public CSOptionButtonType m_ButtonType ; 
	
	public enum CSOptionButtonType{
		Binding ,
		Invite ,
		Producers ,
		Help
	}
	
	//link account
	public GameObject m_Button ;
	public CSOptionButton m_InviteButton ;
	
	void Awake(){
		if( m_ButtonType == CSOptionButtonType.Binding ){
			CSSocketClientManager.Instance.AddMessageReceiver( this.gameObject);
		}
	}
	
	public void Start(){
		switch( m_ButtonType ){
			case CSOptionButtonType.Binding :
				//== link account
				CSLoginType linkLoginType = CSPlayerData.Instance.GetLoginType();
				// Only Facebook and CaldeTo change the link button; any other login type leaves it
				// as the prefab set it.
				if( linkLoginType == CSLoginType.Facebook ){
					m_Button.SetActive(false);
				}else if( linkLoginType == CSLoginType.CaldeTo ){
					m_Button.SetActive(true);
				}
				break;
			case CSOptionButtonType.Invite :
				//== invite friend
				CSLoginType inviteLoginType = CSPlayerData.Instance.GetLoginType();
				// The invite button shows only for Facebook logins.
				if( inviteLoginType != CSLoginType.Facebook ){
					m_Button.SetActive(false);
				}else if( inviteLoginType == CSLoginType.Facebook ){
					m_Button.SetActive(true);
				}
				break;
		}
	}
	
	void OnDestroy () {
		if( m_ButtonType == CSOptionButtonType.Binding ){
			CSSocketClientManager.Instance.RemoveMessageReceiver( this.gameObject);
		}
	}
	
	//======= button call function =======
	void OnClick(){

		switch( m_ButtonType ){
			case CSOptionButtonType.Binding :
				//== set callback
				CSFacebookScript.onGraphRequestCompleted += LoginOK;
				CSFacebookScript.onLoginFailed += LoginFail;
				//== login
				CSFacebookScript.CallFBLogin();
				break;
			case CSOptionButtonType.Invite :
				CSPlayerData.Instance.InviteFriend();
				break;
			case CSOptionButtonType.Producers :
				break;
			case CSOptionButtonType.Help :
				break;
		}
	}
	
	//====  login callback =====
	void LoginOK(string text){

		CSLog.Instance.ShowLog("Login facebook ok "+text);
		
		//Unregister
		//Remove callback
		CSFacebookScript.onGraphRequestCompleted -= LoginOK;
		CSFacebookScript.onLoginFailed -= LoginFail;
	
		//== link account ok , fb get
		LinkAccount();
	}
	
	void LoginFail(string text){
		CSMessage.Instance.ShowButtonTextKey( "Message_LoginFacebookFail");
		CSLog.Instance.ShowLog("Login facebook fail "+text);

		//Unregister
		//Remove callback
		CSFacebookScript.onGraphRequestCompleted -= LoginOK;
		CSFacebookScript.onLoginFailed -= LoginFail;
		
		//== login fail , show button
		gameObject.SetActive(true);
	}
	
	
	
	
	void LinkAccount(){
		CSMessage.Instance.ShowLoadingTextKey("Message_WaitServer" , true );
		System.Collections.Hashtable parameter = new System.Collections.Hashtable();
		//== check connect
		if( CSCoreObjectScript.Instance.IsConnectToServer ){
			parameter.Add("fbid", CSFacebookScript.facebookID);
			parameter.Add("fbtoken", CSFacebookScript.facebookPassword);
		    CSSocketClientManager.Instance.SendSocketToServer("accountBindingFBIDC2S", parameter);
		}else{
			parameter.Add("result", 0);
			CSSocketClientManager.Instance.OnReceive("accountBindingFBIDS2C", parameter);
		}
	}
	
	void accountBindingFBIDS2C(System.Collections.Hashtable parameter)
	{
	    // Result 0 links the account, 1 means this Facebook account is already bound, and 2 means
	    // Facebook verification failed.
	    int nResult = int.Parse(parameter["result"].ToString());
	    
	    if(nResult == 0)
	    {
			CSLog.Instance.ShowLog("成功");
			//set player data
			CSPlayerData.Instance.SaveLoginData( CSLoginType.Facebook , CSFacebookScript.facebookID , CSPlayerData.Instance.PlayerName  , CSFacebookScript.facebookPassword );
			//== login success
			gameObject.SetActive( false );
			Start();
			m_InviteButton.Start();
			//= link load friend data
			CSPlayerData.Instance.InitFriendData();
			CSMessage.Instance.ShowButtonTextKey( "Message_LinkOK");
	    }
	    else if(nResult == 1)
	    {
			CSLog.Instance.ShowLog("此FB帳號已綁定");
			// Closes the Facebook session before this button is shown again.
			CSFacebookScript.Instance.CallFBLogout();
			//login panel show , player must quit game and use face book login
			CSMessage.Instance.ShowButtonTextKey( "Message_LinkFail");
			
			gameObject.SetActive(true);
	    }
	    else if(nResult == 2)
	    {
			CSLog.Instance.ShowLog("FB驗證失敗");
			//login panel show , player can retry
			gameObject.SetActive(true);
	    }
	}
}
