/*
 * Runs the login screen. It connects, or first logs out of an existing session, then animates five
 * role panels and a mask into view. It then offers either a saved-account login or guest and
 * Facebook logins. Login sends the credentials, and loginS2C either finishes through LoginOK or
 * calls CreateUser for an unknown account. After an account is created the role selection panel
 * opens, and SelectRole sends the choice and finishes login. Each server step has an offline
 * branch that builds the reply table and passes it to OnReceive under the reply's name.
 */
using UnityEngine;
using System.Collections;
using System;

public class CSLogin : MonoBehaviour
{
    /// <summary>
    /// Credentials of the login in progress; Login fills them, and CreateUser, creatUserS2C and
    /// LoginOK reuse them.
    /// </summary>
    private string m_ID;
    private string m_Password;
    private string m_Name;

    private CSLoginType m_Type;

    public GameObject m_FastLoginButton;
    public GameObject m_FacebookLoginButton;
    public GameObject m_LoginButton;
    public GameObject m_CreatePanel;
    public UIPanel m_Role1;
    public UIPanel m_Role2;
    public UIPanel m_Role3;
    public UIPanel m_Role4;
    public UIPanel m_Role5;
    public UIPanel m_Mask;
    private float m_WaitTime = 0.3f;
    private float m_MoveTime = 0.3f;

    void Awake()
    {
        CSSocketClientManager.Instance.AddMessageReceiver(this.gameObject);

        m_CreatePanel.gameObject.SetActive(false);
        // Each panel keeps its x and z but is parked at y = -1000 until Move brings it to y = 0.
        m_Role1.transform.localPosition = new Vector3(m_Role1.gameObject.transform.localPosition.x, -1000f, m_Role1.gameObject.transform.localPosition.z);
        m_Role2.transform.localPosition = new Vector3(m_Role2.gameObject.transform.localPosition.x, -1000f, m_Role2.gameObject.transform.localPosition.z);
        m_Role3.transform.localPosition = new Vector3(m_Role3.gameObject.transform.localPosition.x, -1000f, m_Role3.gameObject.transform.localPosition.z);
        m_Role4.transform.localPosition = new Vector3(m_Role4.gameObject.transform.localPosition.x, -1000f, m_Role4.gameObject.transform.localPosition.z);
        m_Role5.transform.localPosition = new Vector3(m_Role5.gameObject.transform.localPosition.x, -1000f, m_Role5.gameObject.transform.localPosition.z);
        m_Mask.transform.localPosition = new Vector3(m_Mask.gameObject.transform.localPosition.x, -1000f, m_Mask.gameObject.transform.localPosition.z);
        m_LoginButton.SetActive(false);
        m_FastLoginButton.SetActive(false);
		m_FacebookLoginButton.SetActive(false);
    }

    void Start()
    {
        // Being connected already means a previous session. Logout is sent only when online, and
        // WaitLogout continues to ConnectOK after one second either way.
        if (CSSocketClientManager.s_IsConnect == true)
        {
            CSMessage.Instance.ShowLoadingTextKey("Message_Logout", true);
			
			if (CSCoreObjectScript.Instance.IsConnectToServer)
			{
				CSSocketClientManager.Instance.SendSocketToServer("logoutC2S", null);
			}

            StartCoroutine("WaitLogout");
        }
        else
        {
            Connect();
        }
    }

    private void Move(UIPanel MoveObject)
    {
        Vector3 _Pos = MoveObject.gameObject.transform.localPosition;
        _Pos.y = 0f;
        CSCommonFunctionScript.LocalMoveTo(MoveObject.transform, _Pos, m_MoveTime, Holoville.HOTween.EaseType.Linear, null);
        // Alpha starts at 0.4 and fades to 1 over the same 0.3 seconds as the move.
        MoveObject.alpha = 0.4f;
        CSCommonFunctionScript.AlphaBlending(MoveObject, m_MoveTime, 1f, null);
    }

    private void MoveRole1()
    {
        Move(m_Role1);
    }

    private void MoveRole2()
    {
        Move(m_Role2);
    }

    private void MoveRole3()
    {
        Move(m_Role3);
    }

    private void MoveRole4()
    {
        Move(m_Role4);
    }
        
    private void MoveRole5()
    {
        Move(m_Role5);
    }

    private void MoveMask()
    {
        Move(m_Mask);
    }

    #region Net

    private void logoutS2C(Hashtable parameter)
    {
        // A logout reply also goes through the one-second wait before ConnectOK.
        StartCoroutine("WaitLogout");
    }

    private IEnumerator WaitLogout()
    {
        yield return new WaitForSeconds(1f);
        ConnectOK();
    }

    private void Connect()
    {
        CSMessage.Instance.ShowLoadingTextKey("Message_ConnectToServer", true);

		if (CSCoreObjectScript.Instance.IsConnectToServer)
		{
			CSSocketClientManager.Instance.ConnectToServer(ConnectOK);
		}
		else
		{
			// Offline there is no socket, so the screen goes straight to ConnectOK.
			ConnectOK();
		}
    }

    private void ConnectOK()
    {
        // Staggered from the outside in: panels 1 and 5 start at 0.3 s, 2 and 4 at 0.6 s, 3 at 0.9
        // s, and the mask at 1.2 s.
        Invoke("MoveRole1", m_WaitTime);
        Invoke("MoveRole2", m_WaitTime + m_MoveTime);
        Invoke("MoveRole3", m_WaitTime + m_MoveTime * 2f);
        Invoke("MoveRole4", m_WaitTime + m_MoveTime);
        Invoke("MoveRole5", m_WaitTime);
        Invoke("MoveMask", m_WaitTime + m_MoveTime * 3f);

		CSLog.Instance.ShowLog("Connect 成功");
		CSMessage.Instance.Hide();

		string id = CSPlayerData.Instance.GetLoginID();
		// A saved login ID offers only the plain login button; without one, the guest and Facebook
		// buttons show instead.
		if (id != null)
		{
			m_LoginButton.SetActive(true);
			m_FastLoginButton.SetActive(false);
			m_FacebookLoginButton.SetActive(false);
		}
		else
		{
			m_LoginButton.SetActive(false);
			m_FastLoginButton.SetActive(true);
			m_FacebookLoginButton.SetActive(true);
		}

    }

    void OnDestroy()
    {
        CSSocketClientManager.Instance.RemoveMessageReceiver(this.gameObject);
    }

    private void ClickAutoLogin()
    {
        Login(CSPlayerData.Instance.GetLoginType(), CSPlayerData.Instance.GetLoginID(),
            CSPlayerData.Instance.GetLoginPassword(), CSPlayerData.Instance.GetLoginName());
    }

    public void Login(CSLoginType Type, string FB_ID = "", string Token = "", string FB_Name = "")
    {
        CSMessage.Instance.ShowLoadingTextKey("Message_Login", true);

        // For a saved login, the type read back from CSPlayerData below replaces this one.
        m_Type = Type;

        // A new guest gets a random 10-character id, name and password; a saved one logs in as itself.
        if (m_Type == CSLoginType.Normal && CSPlayerData.Instance.GetLoginID() == null)
        {
            CSRandomString _RandomString = new CSRandomString();
            m_ID = _RandomString.GetRandomPassword(10);
            m_Name = _RandomString.GetRandomPassword(10);
            m_Password = _RandomString.GetRandomPassword(10);
        }
        else if (m_Type == CSLoginType.Facebook)
        {
            m_ID = FB_ID;
            m_Name = FB_Name;
            m_Password = Token;
        }
        else
        {
            m_ID = CSPlayerData.Instance.GetLoginID();
            m_Name = CSPlayerData.Instance.GetLoginName();
            m_Password = CSPlayerData.Instance.GetLoginPassword();
            m_Type = CSPlayerData.Instance.GetLoginType();
        }

        Hashtable table = new Hashtable();

		if (CSCoreObjectScript.Instance.IsConnectToServer)
		{
	        table.Add("account", m_ID);
	        table.Add("password", m_Password);
	        table.Add("type", (int)m_Type);

	        CSSocketClientManager.Instance.SendSocketToServer("loginC2S", table);
		}
		else
		{
			//0 = ok
			if(m_Type == CSLoginType.Normal)
			{
				// Offline, both login types answer the same way: result 0 with a saved ID,
				// otherwise 4, which leads to CreateUser.
				if(CSPlayerData.Instance.GetLoginID() != null)
				{
					table.Add("result", 0);
				}
				else
				{
					//4 = noplayer
					table.Add("result", 4);
				}
			}
			else
			{
				if(CSPlayerData.Instance.GetLoginID() != null)
				{
					table.Add("result", 0);
				}
				else
				{
					//4 = noplayer
					table.Add("result", 4);
				}
			}
			// Milliseconds; loginS2C divides by 1000 to store seconds.
			table.Add("logindate", CSPlayerData.GetGMTInMS());

			CSSocketClientManager.Instance.OnReceive("loginS2C", table);
		}
    }

    private void loginS2C(Hashtable parameter)
    {
        CSMessage.Instance.Hide();

        if (parameter.ContainsKey("logindate"))
        {
            // Integer division drops the remainder, so 1234567 becomes 1234.
            CSPlayerData.Instance.LoginDate = long.Parse(parameter["logindate"].ToString()) / 1000;
        }

        int result = int.Parse(parameter["result"].ToString());

        if (result == 0)
        {
            CSLog.Instance.ShowLog("loginS2C 成功");
            LoginOK();
        }
        else if (result == 1)
        {
            // Results 1 and 2 show a new loading text after the Hide above and stop there; result
            // 3 only logs.
            CSMessage.Instance.ShowLoadingTextKey("Message_RepeatLogin", true);
            CSLog.Instance.ShowLog("loginS2C 重複登入");
        }
        else if (result == 2)
        {
            CSMessage.Instance.ShowLoadingTextKey("Message_PlayerFull", true);
            CSLog.Instance.ShowLog("loginS2C 超過伺服器負載");
        }
        else if (result == 3)
        {
            CSLog.Instance.ShowLog("loginS2C FB驗證失敗");
        }
        else if (result == 4)
        {
            CSMessage.Instance.ShowLoadingTextKey("Message_CreatePlayerData", true);
            CSLog.Instance.ShowLog("loginS2C 無此帳號");
            // This loading text stays up until creatUserS2C hides it on result 0.
            CreateUser();
        }

    }

    private void CreateUser()
    {
        Hashtable table = new Hashtable();

		if (CSCoreObjectScript.Instance.IsConnectToServer)
		{
	        table.Add("account", m_ID);
	        table.Add("password", m_Password);
	        table.Add("role_name", m_Name);
	        table.Add("type", (int)m_Type);
	        table.Add("os", 0);
	        CSSocketClientManager.Instance.SendSocketToServer("creatUserC2S", table);
		}
		else
		{
			//0 = ok
			table.Add("result", 0);
			CSSocketClientManager.Instance.OnReceive("creatUserS2C", table);
		}
    }

    private void creatUserS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());

        if (result == 0)
        {
            CSLog.Instance.ShowLog("creatUserS2C 成功");
            CSMessage.Instance.Hide();
            CSPlayerData.Instance.SaveLoginData(m_Type, m_ID, m_Name, m_Password);

            // The buttons are hidden and the role selection panel opens; SelectRole continues the
            // login from there.
            m_LoginButton.SetActive(false);
            m_FastLoginButton.SetActive(false);
            m_FacebookLoginButton.SetActive(false);

            m_CreatePanel.SetActive(true);
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("creatUserS2C 有重復帳號");
            // A duplicate account gets a new random ID and password, keeping the name, and
            // retries. This repeats for as long as the server reports duplicates.
            CSRandomString _RandomString = new CSRandomString();
            m_ID = _RandomString.GetRandomPassword(10);
            m_Password = _RandomString.GetRandomPassword(10);
            CreateUser();
        }
        else if (result == 2)
        {
            CSLog.Instance.ShowLog("creatUserS2C FB驗證失敗");
        }
    }

    #endregion

    #region SelectRole

    public void SelectRole(CSRole Role)
    {
        m_CreatePanel.SetActive(false);

        Hashtable table = new Hashtable();
        table.Add("roleid", Role.m_ID);
        CSSocketClientManager.Instance.SendSocketToServer("selectRoleC2S", table);

        CSPlayerData.Instance.Role = Role.m_ID;
        LoginOK();
    }

    private void LoginOK()
    {
        // Saves the player's current name from CSPlayerData, not m_Name, together with this
        // login's type, ID and password.
        CSPlayerData.Instance.SaveLoginData(m_Type, m_ID, CSPlayerData.Instance.PlayerName, m_Password);

        CSPlayerData.Instance.GetPlayerData();
        // LoginDate holds the seconds value loginS2C stored, if the reply carried one.
        CSElnerelAPI.Instance.login(CSPlayerData.Instance.GetLoginID(), CSPlayerData.Instance.LoginDate.ToString());
    }

    #endregion

}

/// <summary>
/// Saved login type; an unsaved value reads as 1, the guest login.
/// </summary>
public enum CSLoginType
{
	Normal = 1,
	Facebook = 2,
	CaldeTo = 3,
}
