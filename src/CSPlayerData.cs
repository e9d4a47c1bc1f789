/*
 * Keeps one player's local settings and login details in PlayerPrefs and loads their game data
 * from the socket server in a fixed chain at login. GetPlayerData starts the chain, and each reply
 * handler calls the next request only after a result of 0: player, equipment, weapons, roles,
 * current role, levels, missions, items, then the menu and InitFinish. When CSCoreObjectScript
 * reports no server connection, each request builds a sample reply and hands it to
 * CSSocketClientManager.OnReceive, so the same handlers run in both modes. Coin, Ticket and Role
 * push changes to the menu panel when it exists, and the static Instance is set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSPlayerData : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recent CSPlayerData that woke; it stays null until then.
	/// </summary>
	protected static CSPlayerData s_Instance	= null;
	
	/// <summary>
	/// PlayerPrefs key names; the Save/Get helpers below read and write under these.
	/// </summary>
	public static string CS_Language			= "CS_Language";
	public static string CS_Tutorial			= "CS_Tutorial";
	public static string CS_Control				= "CS_Control";
	public static string CS_Music				= "CS_Music";
	public static string CS_Sound				= "CS_Sound";
    public static string CS_LoginID             = "CS_LoginID";
    public static string CS_LoginName           = "CS_LoginName";
    public static string CS_LoginPassword       = "CS_LoginPassword";
    public static string CS_LoginType           = "CS_LoginType";

    /// <summary>
    /// Id of the player's current role; the battle-role reply fills it, and the Role setter changes
    /// it.
    /// </summary>
    private string m_Role;
    private int m_Coin = 0;
    private int m_Ticket = 0;
    /// <summary>
    /// Counter that UpdateDate raises by one each second once LoginDate has been set.
    /// </summary>
    private long m_LoginDate = 0;
    /// <summary>
    /// Seven equipment slots indexed by the integer value of CSEquipmentPart; Awake fills each one
    /// with "0".
    /// </summary>
    private ArrayList m_EquipmentPartData;
    /// <summary>
    /// Starts empty so GetFriendData never returns null before a friend list arrives.
    /// </summary>
    private ArrayList m_FriendData = new ArrayList();

    public static CSPlayerData Instance 
	{
		get { return s_Instance; }
	}

	// Use this for initialization
	void Awake () 
	{
		// Assigned in Awake, which runs before any Start, so other scripts' Start methods can
		// already use Instance.
		s_Instance = this;


        m_EquipmentPartData = new ArrayList();
        // The slot count must cover every CSEquipmentPart value, because SaveEquipment and
        // GetEquipment index by that value without a range check.
        for (int i = 0; i < 7; i++)
        {
            m_EquipmentPartData.Add("0");
        }

        // This clears the saved login ID, so Start, which runs later, sees no ID and takes the
        // first-play path.
        if (CSCoreObjectScript.Instance.NewPlayerData)
        {
            DelLoginData();
        }
    }

	// Use this for initialization
	void Start () 
	{
		// Registers this object with the socket manager; the private ...S2C handlers below have
		// the exact names of the reply messages, and nothing in this class calls them directly.
		CSSocketClientManager.Instance.AddMessageReceiver(gameObject);

        string ID = GetLoginID();
        // GetStringValue returns null only when the key was never saved or was deleted, so a
        // missing login ID counts as a first play.
        if (ID == null)
        {//第一次玩
            CSLog.Instance.ShowLog(" first time play");
            // Maps the device language to a string-table index: traditional Chinese gives 0,
            // simplified Chinese gives 2, and English or any other language gives 1.
            int Lang = 0;
            CurrentLanguage.LANGUAGE CurrentLang = CurrentLanguage.Get();
            if (CurrentLang == CurrentLanguage.LANGUAGE.CHINESE_CHT)
            {
                Lang = 0;
            }
            else if (CurrentLang == CurrentLanguage.LANGUAGE.CHINESE_CHS)
            {
                Lang = 2;
            }
            else if (CurrentLang == CurrentLanguage.LANGUAGE.ENGLISH)
            {
                Lang = 1;
            }
            else
            {
                Lang = 1;
            }
            CSStringTableManagerScript.Instance.SetLanguage(Lang, false);
            SaveLanguage(Lang);
            // Normal is stored on first play so the gyroscope default that GetIntValue would give
            // for a missing key is not used.
            SaveControl((int)ControlType.Normal);
        }
    }

    /// <summary>
    /// Reschedules itself each second, so after the first call m_LoginDate grows by one per second.
    /// </summary>
    private void UpdateDate()
    {
        m_LoginDate++;
        Invoke("UpdateDate", 1f);
    }

    /// <summary>
    /// Reports the saved login ID and the current LoginDate value every 300 seconds, then schedules
    /// itself again.
    /// </summary>
    private void UpdateLiveTime()
    {
        CSElnerelAPI.Instance.updateGameTime(GetLoginID(), LoginDate.ToString());
        Invoke("UpdateLiveTime", 300f);
    }

    #region

    public string PlayerID
    {
        get
        {
            // The result comes from GetLoginID, which is null when no ID is saved.
            return GetLoginID().ToString();
        }
    }

    public string PlayerName
    {
        get
        {
            return GetLoginName();
        }
    }

    /// <summary>
    /// Setting Role refreshes the menu's role icon; the server reply in getPlayRoleDataS2C writes
    /// m_Role directly and skips that refresh.
    /// </summary>
    public string Role
    {
        get
        {
            return m_Role;
        }
        set
        {
            m_Role = value;

            if (CSMenuPanelManager.Instance != null)
            {
                CSMenuPanelManager.Instance.SetRoleIcon();
            }
        }
    }

    /// <summary>
    /// The setter updates the menu's coin display; getPlayerDataS2C writes m_Coin directly, so no
    /// display update happens there.
    /// </summary>
    public int Coin 
    {
		get
		{
			return m_Coin;
		}
		set
		{
			m_Coin	= value;

            if (CSMenuPanelManager.Instance != null)
            {
                CSMenuPanelManager.Instance.UpdateCoin();
            }
		}
	}

    /// <summary>
    /// Setting this starts the one-second UpdateDate chain and the five-minute UpdateLiveTime chain
    /// from the new base value.
    /// </summary>
    public long LoginDate
    {
        get
        {
            return m_LoginDate;
        }
        set
        {
            m_LoginDate = value;

            Invoke("UpdateDate", 1f);
            Invoke("UpdateLiveTime", 300f);
        }
    }

    /// <summary>
    /// Works like Coin: the setter refreshes the menu's ticket display only when the panel exists.
    /// </summary>
    public int Ticket
    {
        get
        {
            return m_Ticket;
        }
        set
        {
            m_Ticket = value;

            if (CSMenuPanelManager.Instance != null)
            {
                CSMenuPanelManager.Instance.UpdateTicket();
            }
        }
    }
    
	/// <summary>
	/// Removes one PlayerPrefs key, so the matching Get method falls back to its default on the
	/// next read.
	/// </summary>
	public void DelValue(string Type)
	{
		PlayerPrefs.DeleteKey(Type);
	}
	
	/// <summary>
	/// Save is called after each write so the value reaches storage at once.
	/// </summary>
	public void SaveIntValue(string Type, int Value)
	{
		PlayerPrefs.SetInt(Type, Value);
		PlayerPrefs.Save();
	}	
	/// <summary>
	/// A missing key reads as 1, not 0. For example, music and sound are on by default, language
	/// defaults to index 1, and control defaults to 1 (Gyroscope).
	/// </summary>
	public int GetIntValue(string Type)
	{
		if(!PlayerPrefs.HasKey(Type))
        {
			return 1;
		}
		
        return PlayerPrefs.GetInt(Type);
	}
	
	/// <summary>
	/// Strings are URL-escaped before storage; GetStringValue reverses this, so the two must be
	/// used as a pair.
	/// </summary>
	public void SaveStringValue (string Type, string Value)
	{
        Value = WWW.EscapeURL(Value);
		PlayerPrefs.SetString(Type, Value);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Returns null for a missing key, which Start uses to detect a first play.
	/// </summary>
	public string GetStringValue (string Type)
	{
		if(!PlayerPrefs.HasKey(Type))
        {
			return null;
		}

        string Value = PlayerPrefs.GetString(Type);
        Value = WWW.UnEscapeURL(Value);
		return Value;
	}
	
	
	public void SaveLanguage(int Value)
	{
		SaveIntValue(CS_Language, Value);
    }
	
	public int GetLanguage()
	{
		return GetIntValue(CS_Language);
    }
	
	public void SaveTutorial(int Value)
	{
		SaveIntValue(CS_Tutorial, Value);
	}
	
	public int GetTutorial()
	{
		return GetIntValue(CS_Tutorial);
	}
	
	/// <summary>
	/// If Gyroscope is asked for and the device has no gyroscope, the current control from
	/// GetControl is stored instead; the return value is the mode actually saved.
	/// </summary>
	public int SaveControl(int Value)
	{
        if (Value == (int)ControlType.Gyroscope && !SystemInfo.supportsGyroscope)
        {
            Value = GetControl();
        }
		SaveIntValue(CS_Control, Value);
        return Value;
	}
	
	/// <summary>
	/// Gyroscope is never returned on a device without one. A stored or default 1 on such a device
	/// comes back as 0 (Normal).
	/// </summary>
	public int GetControl()
	{
		int Value = GetIntValue(CS_Control);
        if (Value == (int)ControlType.Gyroscope && !SystemInfo.supportsGyroscope)
        {
            Value = (int)ControlType.Normal;
        }
        return Value;
	}
    
	/// <summary>
	/// Stores 0 or 1 and also pauses or plays music at once, so calling this changes the sound
	/// immediately, not just the setting.
	/// </summary>
	public void SaveMusic(bool Value)
	{
		if(!Value)
		{
			SaveIntValue(CS_Music, 0);
            CSAudioManager.PauseMusic();
		}
		else
		{
			SaveIntValue(CS_Music, 1);
            CSAudioManager.PlayMusic();
		}
	}
	
	/// <summary>
	/// Any stored value other than 0 counts as on, and a missing key reads as 1, so music is on by
	/// default.
	/// </summary>
	public bool GetMusic()
	{
		int Value = GetIntValue(CS_Music);
		
		if(Value == 0)
        {
			return false;
		}
		
        return true;
	}
	
	/// <summary>
	/// Only stores the flag; unlike SaveMusic it does not touch playback.
	/// </summary>
	public void SaveSound(bool Value)
	{
		if(!Value)
		{
			SaveIntValue(CS_Sound, 0);
		}
		else
		{
			SaveIntValue(CS_Sound, 1);
		}
	}
	
	/// <summary>
	/// Same rule as GetMusic: only 0 means off, and a missing key means on.
	/// </summary>
	public bool GetSound()
	{
		int Value = GetIntValue(CS_Sound);
		
		if(Value == 0)
        {
			return false;
		}
		
        return true;
	}

    public static long GetGMTInMS()
    {
        // Milliseconds since 1970-01-01 UTC. The local time is converted to UTC first, so the
        // device time zone does not change the result.
        System.TimeSpan Time = System.DateTime.Now.ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (long)(Time.TotalMilliseconds);
    }

    /// <summary>
    /// Also deletes the tutorial progress, so a cleared login starts the tutorial state over as
    /// well.
    /// </summary>
    public void DelLoginData()
    {
        DelValue(CS_LoginType);
        DelValue(CS_LoginID);
        DelValue(CS_LoginName);
        DelValue(CS_LoginPassword);
        DelValue(CS_Tutorial);
    }

    /// <summary>
    /// Writes the four login values one after another; each write calls PlayerPrefs.Save
    /// separately.
    /// </summary>
    public void SaveLoginData(CSLoginType Type, string ID, string Name, string Password)
    {
        SaveLoginType(Type);
        SaveLoginID(ID);
        SaveLoginName(Name);
        SaveLoginPassword(Password);
    }

    public void SaveLoginID(string Value)
    {
        SaveStringValue(CS_LoginID, Value);
    }

    public string GetLoginID() 
    {
        return GetStringValue(CS_LoginID);
    }

    public void SaveLoginName(string Value)
    {
        SaveStringValue(CS_LoginName, Value);
    }

    public string GetLoginName()
    {
        return GetStringValue(CS_LoginName);
    }

    public void SaveLoginPassword(string Value) 
    {
        SaveStringValue(CS_LoginPassword, Value);
    }

    public string GetLoginPassword() 
    {
        return GetStringValue(CS_LoginPassword);
    }

    public void SaveLoginType(CSLoginType Value) 
    {
        SaveIntValue(CS_LoginType, (int)Value);
    }

    /// <summary>
    /// A missing key reads as 1 through GetIntValue, so this returns the CSLoginType whose value is
    /// 1 when no type is saved.
    /// </summary>
    public CSLoginType GetLoginType() 
    {
        return (CSLoginType)GetIntValue(CS_LoginType);
    }
    #endregion

    #region EquipmentPart
    /// <summary>
    /// Updates the in-memory slot only; nothing here writes it to PlayerPrefs or the server.
    /// </summary>
    public void SaveEquipment(CSEquipmentPart Type, string ID)
    {
        int Index = (int)Type;
        m_EquipmentPartData[Index] = ID;
    }

    public string GetEquipment(CSEquipmentPart Type)
    {
        int Index = (int)Type;
        string ID = m_EquipmentPartData[Index].ToString();

        return ID;
    }

    /// <summary>
    /// Looks up the full weapon record for the ID in the slot; a slot left at "0" is looked up as
    /// ID "0".
    /// </summary>
    public CSWeaponData GetEquipmentWeapon(CSEquipmentPart Type)
    {
        int Index = (int)Type;
        string ID = m_EquipmentPartData[Index].ToString();
        return CSWeaponDataManager.Instance.GetDataByID(ID);
    }

    /// <summary>
    /// Returns the list field itself, so a caller that changes it changes the stored slots.
    /// </summary>
    public ArrayList GetAllEquipmentPartData()
    {
        return m_EquipmentPartData;
    }

    /// <summary>
    /// On success this calls GetNowEquipment again, which runs the rest of the login chain from
    /// equipment down to InitFinish.
    /// </summary>
    public void SetEquipmentS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            GetNowEquipment();
        }
    }

    
    #endregion

    /// <summary>
    /// Does nothing unless the saved login type is Facebook; InviteFriendsComplete is the callback
    /// for the invite dialog.
    /// </summary>
    public void InviteFriend()
    {
        if (GetLoginType() == CSLoginType.Facebook)
        {
            CSLog.Instance.ShowLog("InviteFriend !!");
            CSFacebookScript.Instance.InviteFriend(InviteFriendsComplete, "Message_Invite", string.Empty);
        }
    }

    public void InviteFriendsComplete(ArrayList InviteData)
    {
        CSLog.Instance.ShowLog("InviteFriendsComplete !!");
        // An empty invite list ends the flow here, and nothing is sent to the server.
        if (InviteData.Count == 0)
        {
            return;
        }

        // When there is no server connection the invite list is dropped; no sample reply is made
        // here.
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSLog.Instance.ShowLog("updateInviteDataC2S !!");
            Hashtable sendParameter = new Hashtable();
            sendParameter.Add("invitelist", InviteData);
            CSSocketClientManager.Instance.SendSocketToServer("updateInviteDataC2S", sendParameter);
        }
        else
        {
        }
    }

    /// <summary>
    /// On result 0, any rewards are added to the item counts and shown in one received-items
    /// message; results 1 and 2 are only logged.
    /// </summary>
    private void updateInviteDataS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("updateInviteDataS2C 成功");

            if (parameter.ContainsKey("reward"))
            {
                ArrayList RewardData = parameter["reward"] as ArrayList;
                ArrayList ItemIDs = new ArrayList();
                ArrayList ItemAmounts = new ArrayList();
                // Each reward entry needs "itemid" and "itemcount"; the IDs and amounts are
                // collected in the same order for the message.
                foreach (Hashtable Data in RewardData)
                {
                    string ItemID = Data["itemid"].ToString();
                    int ItemAmount = int.Parse(Data["itemcount"].ToString());
                    CSItemManager.Instance.SetItemAddAmount(ItemID, ItemAmount);
                    ItemIDs.Add(ItemID);
                    ItemAmounts.Add(ItemAmount);
                }
                CSMessage.Instance.ShowReceiveItemData("Message_Received", ItemIDs, ItemAmounts, false);
            }
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("updateInviteDataS2C 不在線上");
        }
        else if (result == 2)
        {
            CSLog.Instance.ShowLog("updateInviteDataS2C result 2");
        }
    }

    /// <summary>
    /// Replaces the stored friend list with the new one, even when it is empty, before the empty
    /// check returns.
    /// </summary>
    public void GetFriendsComplete(ArrayList FriendData)
    {
        m_FriendData = FriendData;
        CSLog.Instance.ShowLog("GetFriendsComplete !!");
        if (m_FriendData.Count == 0)
        {
            return;
        }

        // Only the id of each CSFacebookFriend is sent. Offline, a result-0 reply is made up so
        // the level-map step still runs.
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            ArrayList uIDList = new ArrayList();

            foreach (CSFacebookFriend Friend in m_FriendData)
            {
                uIDList.Add(Friend.id);
            }
            
            Hashtable sendParameter = new Hashtable();
            sendParameter.Add("friendslist", uIDList);
            CSSocketClientManager.Instance.SendSocketToServer("updateFBFriendsC2S", sendParameter);
        }
        else
        {
            Hashtable sendParameter = new Hashtable();
            sendParameter.Add("result", 0);
            CSSocketClientManager.Instance.OnReceive("updateFBFriendsS2C", sendParameter);
        }
    }

    /// <summary>
    /// Result 0 moves on to fetch each friend's map position; result 1 is only logged, and other
    /// results do nothing.
    /// </summary>
    private void updateFBFriendsS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("updateFBFriendsS2C 成功");

            GetFriendsLevelMap();
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("updateFBFriendsS2C 不在線上");
        }
    }

    /// <summary>
    /// Offline, the reply lists pairs of friend ID and map number, in the same form
    /// getFriendsLevelMapS2C reads.
    /// </summary>
    private void GetFriendsLevelMap()
    {
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("getFriendsLevelMapC2S", null);
        }
        else
        {
            //測試用
            ArrayList ID_MapNo = new ArrayList();

            ArrayList Info = null;
            Info = new ArrayList();
            Info.Add("100000000000001");
            Info.Add("400301");
            ID_MapNo.Add(Info);

            Info = new ArrayList();
            Info.Add("100000000000002");
            Info.Add("400301");
            ID_MapNo.Add(Info);

            Info = new ArrayList();
            Info.Add("1000000003");
            Info.Add("400101");

            // The third pair is added to the list after the parameter table is created; it is
            // still in the list before the reply is sent.
            Hashtable sendParameter = new Hashtable();
            ID_MapNo.Add(Info);
            sendParameter.Add("result", 0);
            sendParameter.Add("friendslevel", ID_MapNo);
            CSSocketClientManager.Instance.OnReceive("getFriendsLevelMapS2C", sendParameter);
        }
    }

    /// <summary>
    /// Each entry must be a two-element list of friend ID then map number; both are passed to the
    /// level manager as strings.
    /// </summary>
    private void getFriendsLevelMapS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("getFriendsLevelMapS2C 成功");
            ArrayList ID_MapNo = parameter["friendslevel"] as ArrayList;
            foreach (ArrayList Info in ID_MapNo)
            {
                string ID = Info[0].ToString();
                string MapNo = Info[1].ToString();
                CSLevelManager.Instance.AddFriendMapData(ID, MapNo);
            }

            // If the game module is already showing, it is reset so the newly added friend map
            // data is used.
            if (CSModuleControlScript.Instance.CurrentModule().ModuleID == (int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE)
            {
                CSModuleControlScript.Instance.ResetModule();
            }
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("getFriendsLevelMapS2C 不在線上");
        }
    }

    #region Facebook Logic

    /// <summary>
    /// Starts the friend flow only for Facebook logins; GetFriendsComplete continues it when the
    /// friend data arrives.
    /// </summary>
    public void InitFriendData()
    {
        if (GetLoginType() == CSLoginType.Facebook)
        {
            CSLog.Instance.ShowLog("GetAllFriendData");
            CSFacebookScript.Instance.GetAllFriendData(GetFriendsComplete);
        }
    }
    #endregion

    #region Player & Role

    /// <summary>
    /// Shows the loading text, which stays up until InitFinish hides it at the end of the chain.
    /// </summary>
    public void GetPlayerData()
    {
        CSLog.Instance.ShowLog("GetPlayerData");
        CSMessage.Instance.ShowLoadingTextKey("Loading", true);

        // The friend request runs beside the main chain; the main chain does not wait for it.
        InitFriendData();

        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("getPlayerDataC2S", null);
        }
        else
        {
            // The offline player data uses the saved login name and tutorial value, with fixed
            // gold and silver amounts.
            Hashtable playerVO = new Hashtable();
            playerVO.Add("role_name", GetLoginName());
            playerVO.Add("gold", 1000);
            playerVO.Add("tutorial", GetTutorial());
            playerVO.Add("silver", 5000);

            Hashtable sendParameter = new Hashtable();
            sendParameter.Add("result", 0);
            sendParameter.Add("playerVO", playerVO);
            CSSocketClientManager.Instance.OnReceive("getPlayerDataS2C", sendParameter);
        }
    }

    /// <summary>
    /// "gold" becomes Coin and "silver" becomes Ticket. The server name overwrites the saved login
    /// name, and the tutorial value goes to the tutorial manager.
    /// </summary>
    void getPlayerDataS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("getPlayerDataS2C 成功");
            Hashtable playerVO = parameter["playerVO"] as Hashtable;
            string Name = playerVO["role_name"].ToString();
            SaveLoginName(Name);
            // Assigns the fields, not the properties, so the menu's coin and ticket displays are
            // not refreshed here.
            m_Coin = int.Parse(playerVO["gold"].ToString());
            m_Ticket = int.Parse(playerVO["silver"].ToString());
            int Tutorial = int.Parse(playerVO["tutorial"].ToString());
            CSTutorialManager.Instance.SetFinishValue(Tutorial);
            GetNowEquipment();
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("getPlayerDataS2C 沒在線上");
        }
    }

    /// <summary>
    /// Offline, the reply uses fixed weapon IDs for the four weapon slots and "0" for both item
    /// slots.
    /// </summary>
    void GetNowEquipment()
    {
        CSLog.Instance.ShowLog("GetNowEquipment 成功");
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("getNowEquipmentC2S", null);
        }
        else
        {
            Hashtable weaponsList = new Hashtable();
            weaponsList.Add("pistol", "110001");
            weaponsList.Add("rifle", "110101");
            weaponsList.Add("pelt", "130001");
            weaponsList.Add("hand", "120001");
            weaponsList.Add("item1", "0");
            weaponsList.Add("item2", "0");

            Hashtable sendParameter = new Hashtable();
            sendParameter.Add("result", 0);
            sendParameter.Add("equipment", weaponsList);
            CSSocketClientManager.Instance.OnReceive("getNowEquipmentS2C", sendParameter);
        }
    }

    /// <summary>
    /// All six keys must be present or ToString throws; six of the seven slots are written here.
    /// </summary>
    void getNowEquipmentS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("getNowEquipmentS2C 成功");
            Hashtable weaponsList = parameter["equipment"] as Hashtable;
            SaveEquipment(CSEquipmentPart.Pistol, weaponsList["pistol"].ToString());
            SaveEquipment(CSEquipmentPart.Rifle, weaponsList["rifle"].ToString());
            SaveEquipment(CSEquipmentPart.Pelt, weaponsList["pelt"].ToString());
            SaveEquipment(CSEquipmentPart.Hand, weaponsList["hand"].ToString());
            SaveEquipment(CSEquipmentPart.Item_1, weaponsList["item1"].ToString());
            SaveEquipment(CSEquipmentPart.Item_2, weaponsList["item2"].ToString());
            GetAllWeaponsData();
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("getNowEquipmentS2C 沒在線上");
        }
    }

    /// <summary>
    /// Offline, the reply echoes the weapon manager's current values, so SetData writes each
    /// weapon's own stats back unchanged.
    /// </summary>
    void GetAllWeaponsData()
    {
        CSLog.Instance.ShowLog("GetAllWeaponsData 成功");
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("getAllWeaponsDataC2S", null);
        }
        else
        {
            ArrayList weaponsList = new ArrayList();
            ArrayList WeaponDatas = CSWeaponDataManager.Instance.GetAllData();

            for (int j = 0; j < WeaponDatas.Count; j++)
            {
                CSWeaponData WeaponData = (CSWeaponData)WeaponDatas[j];
                Hashtable weaponVO = new Hashtable();
                weaponVO.Add("weaponId", WeaponData.m_WeaponID);
                weaponVO.Add("damage", WeaponData.m_NowDamageValue);
                weaponVO.Add("bullet_count", WeaponData.m_NowAmmoCountValue);
                weaponVO.Add("firespeed", WeaponData.m_NowAtkSpdValue);
                weaponVO.Add("hit_rate", WeaponData.m_NowHitRateValue);
                weaponsList.Add(weaponVO);
            }

            Hashtable sendParameter = new Hashtable();
            sendParameter.Add("result", 0);
            sendParameter.Add("weapons", weaponsList);
            CSSocketClientManager.Instance.OnReceive("getAllWeaponsDataS2C", sendParameter);
        }
    }

    /// <summary>
    /// Stats are parsed as int and passed to SetData in the order damage, ammo, fire speed, hit
    /// rate.
    /// </summary>
    void getAllWeaponsDataS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("getAllWeaponsDataS2C 成功");
            ArrayList weaponsList = parameter["weapons"] as ArrayList;
            foreach (Hashtable weaponVO in weaponsList)
            {
                string weaponId = weaponVO["weaponId"].ToString();
                int damage = int.Parse(weaponVO["damage"].ToString());
                int bullet_Count = int.Parse(weaponVO["bullet_count"].ToString());
                int firespeed = int.Parse(weaponVO["firespeed"].ToString());
                int hit_Rate = int.Parse(weaponVO["hit_rate"].ToString());
                CSWeaponDataManager.Instance.SetData(weaponId, damage, bullet_Count, firespeed, hit_Rate);
            }

            GetAllRoleData();
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("getAllWeaponsDataS2C 沒在線上");
        }
    }

    /// <summary>
    /// Offline, the reply is built from the role manager's own records, the same way as the weapon
    /// step.
    /// </summary>
    void GetAllRoleData()
    {
        CSLog.Instance.ShowLog("GetAllRoleData 成功");
        Hashtable sendParameter = new Hashtable();
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("getAllRoleDataC2S", null);
        }
        else
        {
            ArrayList rolesList = new ArrayList();
            ArrayList Roles = CSRoleManager.Instance.GetAllData();

            foreach (CSRole Role in Roles)
            {
                Hashtable role = new Hashtable();
                role.Add("role_id", Role.m_ID);
                role.Add("hit_rate", Role.m_HIT);
                role.Add("power", Role.m_STR);
                role.Add("speed", Role.m_SPEED);
                role.Add("health", Role.m_VIT);
                rolesList.Add(role);
            }

            sendParameter.Add("result", 0);
            sendParameter.Add("RoleVOlist", rolesList);
            CSSocketClientManager.Instance.OnReceive("getAllRoleDataS2C", sendParameter);
        }
    }

    void getAllRoleDataS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("getAllRoleDataS2C 成功");
            ArrayList rolesList = parameter["RoleVOlist"] as ArrayList;
            foreach (Hashtable role in rolesList)
            {
                string role_id = role["role_id"].ToString();
                int hit_rate = int.Parse(role["hit_rate"].ToString());
                int power = int.Parse(role["power"].ToString());
                int speed = int.Parse(role["speed"].ToString());
                int health = int.Parse(role["health"].ToString());

                // Note that SetData takes power, health, hit rate and speed, which is not the
                // order the fields are read above.
                CSRoleManager.Instance.SetData(role_id, power, health, hit_rate, speed);
            }

            GetNowBattleRoleData();
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("getAllRoleDataS2C 沒在線上");
        }
    }

    /// <summary>
    /// Offline, the reply keeps the current m_Role, or uses a fixed default role ID when none is
    /// set yet.
    /// </summary>
    void GetNowBattleRoleData()
    {
        CSLog.Instance.ShowLog("GetNowBattleRoleData");
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("getPlayRoleDataC2S", null);
        }
        else
        {
            Hashtable role = new Hashtable();
            if(m_Role == null)
            {
                role.Add("role_id", "900001");
            }
            else
            {
                role.Add("role_id", m_Role);                
            }
            Hashtable sendParameter = new Hashtable();
            sendParameter.Add("result", 0);
            sendParameter.Add("roledata", role);
            CSSocketClientManager.Instance.OnReceive("getPlayRoleDataS2C", sendParameter);
        }
    }

    /// <summary>
    /// Result 2 means the server has no role with that ID; only result 0 goes on to level data.
    /// </summary>
    void getPlayRoleDataS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            Hashtable role = parameter["roledata"] as Hashtable;
            m_Role = role["role_id"].ToString();
            CSLog.Instance.ShowLog("getPlayRoleDataS2C 成功");
            GetLevelData();
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("getPlayRoleDataS2C 沒在線上");
        }
        else if (result == 2)
        {
            CSLog.Instance.ShowLog("getPlayRoleDataS2C 沒有此角色ID ");
        }
    }
    #endregion

    #region Level data

    /// <summary>
    /// Builds one level entry with the keys that getAllLevelDataS2C reads.
    /// </summary>
    Hashtable NewLevelData(string LevelID, int Score, int ShootHeadCount, int ZombieDieCount, int Flag)
    {
        Hashtable Data = new Hashtable();
        Data.Add("level_id", LevelID);
        Data.Add("score", Score);
        Data.Add("shoot_head_count", ShootHeadCount);
        Data.Add("zombie_die_count", ZombieDieCount);
        Data.Add("levelflag", Flag);
        return Data;
    }

    void GetLevelData()
    {
        CSLog.Instance.ShowLog("GetLevelData 成功");
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("getAllLevelDataC2S", null);
        }
        else
        {
            ArrayList levelList = new ArrayList();
            
            // Offline, this makes 79 levels with IDs 400001 + i*100. For example, i = 1 gives
            // "400101" and i = 79 gives "407901", each with the same fixed stats and flag.
            for(int i = 1; i < 80; i++)
            {
                levelList.Add(NewLevelData((400001 + i*100).ToString(), 1000, 10, 50, 1));
            }

            Hashtable sendParameter = new Hashtable();
            sendParameter.Add("result", 0);
            sendParameter.Add("LevelVOlist", levelList);
            sendParameter.Add("status", 1);
            CSSocketClientManager.Instance.OnReceive("getAllLevelDataS2C", sendParameter);
        }
    }

    /// <summary>
    /// Each level's stats go to the level manager, and its flag goes to the map-info manager under
    /// the numeric level ID.
    /// </summary>
    void getAllLevelDataS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("getAllLevelDataS2C 成功");
            ArrayList levelList = parameter["LevelVOlist"] as ArrayList;
            if (levelList != null)
            {
                foreach (Hashtable level in levelList)
                {
                    string level_id = level["level_id"].ToString();
                    int score = int.Parse(level["score"].ToString());
                    int shootHeadCount = int.Parse(level["shoot_head_count"].ToString());
                    int zombieDieCount = int.Parse(level["zombie_die_count"].ToString());
                    CSLevelManager.Instance.SetData(level_id, score, shootHeadCount, zombieDieCount);

                    int flag = int.Parse(level["levelflag"].ToString());
                    CSMapInfoDataManager.Instance.SetState(int.Parse(level_id), flag);
                }
            }

            // A status of 0 stops the chain here, so missions, items and InitFinish do not run.
            int status = int.Parse(parameter["status"].ToString());
            if (status == 0)
            {
                return;
            }
        }
        else
        {
            // Unlike the other handlers, a non-zero result still falls through to GetMissionData.
            CSLog.Instance.ShowLog("getAllLevelDataS2C 沒在線上");
        }

        GetMissionData();
    }

    /// <summary>
    /// Public, so the mission-to-menu part of the chain can be run on its own; offline it replies
    /// with an empty mission list.
    /// </summary>
    public void GetMissionData()
    {
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("getMissionDatasC2S", null);
        }
        else
        {
            ArrayList missionList = new ArrayList();

            Hashtable sendParameter = new Hashtable();
            Hashtable missions = new Hashtable();
            missions.Add("missionState", missionList);
            sendParameter.Add("result", 0);
            sendParameter.Add("missions", missions);
            CSSocketClientManager.Instance.OnReceive("getMissionDatasS2C", sendParameter);
        }
    }

    /// <summary>
    /// Each mission needs "missionid" and "flag"; on success the chain moves on to item data.
    /// </summary>
    void getMissionDatasS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            Hashtable missions = (Hashtable)parameter["missions"];
            ArrayList missionList = missions["missionState"] as ArrayList;
            if (missionList != null)
            {
                foreach (Hashtable mission in missionList)
                {
                    int missionid = int.Parse(mission["missionid"].ToString());
                    int flag = int.Parse(mission["flag"].ToString());
                    CSMissionManager.Instance.SetMissionByID(missionid, flag);
                }
            }
            GetItemsData();
        }
        else
        {
            CSLog.Instance.ShowLog("getAllLevelDataS2C 沒在線上");
        }
    }

    #endregion

    #region item
    /// <summary>
    /// Offline, every item except COIN and SLOT_POINT types is given a count of 10.
    /// </summary>
    void GetItemsData()
    {
        CSLog.Instance.ShowLog("GetItemsData 成功");
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("getItemsDataC2S", null);
        }
        else
        {
            ArrayList itemList = new ArrayList();
            Dictionary<string, CSItem> ItemsData = CSItemManager.Instance.GetAllData();
            foreach (KeyValuePair<string, CSItem> Item in ItemsData)
            {
                if (Item.Value.m_Type == ITEM_TYPE.COIN || Item.Value.m_Type == ITEM_TYPE.SLOT_POINT)
                {
                    continue;
                }
                Hashtable item = new Hashtable();
                item.Add("itemid", Item.Value.m_ID);
                item.Add("count", 10);
                itemList.Add(item);
            }

            Hashtable sendParameter = new Hashtable();
            sendParameter.Add("result", 0);
            sendParameter.Add("itemList", itemList);
            CSSocketClientManager.Instance.OnReceive("getItemsDataS2C", sendParameter);
        }
    }

    /// <summary>
    /// Sets absolute counts with SetItemAmount, whereas invite rewards add with SetItemAddAmount.
    /// </summary>
    void getItemsDataS2C(Hashtable parameter)
    {
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("getItemsDataS2C 成功");
            ArrayList itemList = parameter["itemList"] as ArrayList;
            if (itemList != null)
            {
                foreach (Hashtable item in itemList)
                {
                    string itemid = item["itemid"].ToString();
                    int count = int.Parse(item["count"].ToString());
                    CSItemManager.Instance.SetItemAmount(itemid, count);
                }

            }
            // The menu's Init receives InitFinish as its callback, which ends the login chain.
            CSMenu.Instance.Init(InitFinish);
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("getItemsDataS2C 沒在線上");
        }
    }

    /// <summary>
    /// Refreshes weapon lock states, switches to the game module and hides the loading text started
    /// in GetPlayerData.
    /// </summary>
    void InitFinish()
    {
        CSWeaponDataManager.Instance.UpdateIsLock();
        CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE);
        CSMessage.Instance.Hide();

        // While the battle tutorial is unfinished, control is forced back to Normal.
        bool isFinish = CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.Battle);
        if (!isFinish)
        {
            SaveControl((int)ControlType.Normal);
        }
                // ShowTutorial is called in every case, whether or not the battle tutorial is
                // finished.
                CSTutorialManager.Instance.ShowTutorial(TutorialType.Battle);
    }
    #endregion
    /// <summary>
    /// The local name and menu update right away; the server is told only when connected, and no
    /// reply handler exists here.
    /// </summary>
    public void ChangeName(string Name)
    {
        SaveLoginName(Name);
        if (CSMenuPanelManager.Instance != null)
        {
            CSMenuPanelManager.Instance.ShowName();
        }
        
        Hashtable sendParameter = new Hashtable();
        sendParameter.Add("newname", Name);
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            CSSocketClientManager.Instance.SendSocketToServer("modifyRoleNameC2S", sendParameter);
        }


    }
    #region Battle
    /// <summary>
    /// Looks up the role record by the current Role ID in the role manager.
    /// </summary>
    public CSRole GetRoleData()
    {
       return CSRoleManager.Instance.GetDataByID(Role);
    }

    /// <summary>
    /// Returns the stored list itself; it is replaced, not merged, each time GetFriendsComplete
    /// runs.
    /// </summary>
    public ArrayList GetFriendData()
    {
        return m_FriendData;
    }
    #endregion
}

/// <summary>
/// Saved control mode; 2 is the click-to-fire mode.
/// </summary>
public enum ControlType
{
	Normal = 0,
	/// <summary>
	/// Gyroscope is kept only on devices that have one; SaveControl and GetControl turn it back
	/// otherwise.
	/// </summary>
	Gyroscope = 1,
}
