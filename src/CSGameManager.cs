/*
 * Per-battle Unity component that publishes itself through a static instance, loads the battle UI
 * panel asynchronously and fills a four-slot weapon table from the player's equipment in the order
 * kept by m_PartMapping (pistol, rifle, hand, pelt). Bullet totals are reconciled three ways: the
 * vp_SimpleInventory counts, the local CSItem amounts and the server.
 * UpdateWeaponBulletCountToServer sends per-slot differences through updateItemsDataC2S, and
 * updateItemsDataS2C then runs a stored callback or copies the counts into the items. Zombie
 * spawning is a queue drained one entry at a time across asynchronous load callbacks SpawnZombieS1
 * to SpawnZombieS4. Battle statistics go into a CSGameData, and some of them are forwarded to
 * missions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Handle some logic of game
/// </summary>


public class CSGameManager : MonoBehaviour {

	/// <summary>
	/// One slot's battle values; Serializable so Unity can show the array in the Inspector.
	/// </summary>
	[System.Serializable]
	public class WeaponInformation
	{
		public string   m_WeponBulletID;		//子彈類型ID
		public float    m_WeaponDamage; 	    //傷害
		public string   m_ModelName;			// 模型的名稱

		/// <summary>
		/// Loaded from the bullet item's m_NowUserAmount, then overwritten with the inventory count
		/// on each sync, so it acts as the baseline the server differences are taken from.
		/// </summary>
		public int      m_AllBullet;			// Format Bullet Pack Count
		
		/// <summary>
		/// Set once from GetBattleAmmo in LoadingCallBack and returned by GetNowBulletCount; the
		/// hand slot keeps 0.
		/// </summary>
		public int      m_ClipBulletCount;     // Loaded Gun Bullet Count 現在槍裡面的子彈數

		public float    m_ShootSpeed;          // Shoot Speed 射速

		public float    m_Accuracy;            // Shoot Accuracy 精準度

		// player weapon animation 使用
		public WeaponName m_WeaponName = WeaponName.Null;
	}

	/// <summary>
	/// Slot index follows m_PartMapping: 0 pistol, 1 rifle, 2 hand, 3 pelt; LoadingCallBack
	/// replaces every element with a new instance, and several methods skip or hard-code index 2
	/// because the hand slot has no bullet ID.
	/// </summary>
	public WeaponInformation[] m_WeaponInformation = new WeaponInformation[4];

    /// <summary>
    /// Holds boxed CSEquipmentPart values, so each read needs a cast; LoadingCallBack reads entries
    /// 0 to 3 to pick the equipment for the matching weapon slot.
    /// </summary>
    public ArrayList m_PartMapping = new ArrayList();

    // Gun Position Index
    public int m_NowWeaponPart = 0;
    

	// Battle Panel
	GameObject m_Panel;

	// UI Manager
	CSGameUIManager m_GameUIManager;

    // Game Data
    private CSGameData m_GameData;

    /// <summary>
    /// Callback for a server-only update; when it is set, updateItemsDataS2C runs it instead of
    /// copying counts to the client items.
    /// </summary>
    private System.Action m_UpdateWeaponBulletCountToServerCallback = null;

    /// <summary>
    /// Callback handed to UpdateWeaponBulletCountToClient after a successful server reply, used
    /// only when the server-only callback is null.
    /// </summary>
    private System.Action m_UpdateWeaponBulletCountToServerAndClientCallback = null;

    public Texture[] m_ImageCrosshairAll_Out;

    public Texture[] m_ImageCrosshairAll_In;


    /// <summary>
    /// Guards EnableGameText so only one text panel load starts; this class sets it to true but
    /// never back to false, so later calls are ignored unless another script clears it.
    /// </summary>
    public bool m_IsEnableText;

    // 撃
    private bool m_IsFireBtnClick = false;

    public bool IsFireBtnClick
    {
        get
        {
            return m_IsFireBtnClick;
        }
        set
        {
            m_IsFireBtnClick = value;
        }
    }

    // 遊戲中需要暫停的時候需要實作的功能
    static public bool s_IsPause = false;

    // Debug 功能
    static public bool s_IsInvincibleZombie = false;

    /// <summary>
    /// Throws if m_NowWeaponPart is outside 0 to 3 or the slot is still null.
    /// </summary>
    public WeaponName GetNowPartWeaponName
    {
        get
        {
            return m_WeaponInformation[m_NowWeaponPart].m_WeaponName;
        }
    }

    public GameObject PlayerObj
    {
        get
        {
            return m_PlayerObj;
        }
        set
        {
            m_PlayerObj = value;
        }
    }

    private GameObject m_PlayerObj;

	#region Instance

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after
	/// destruction; a second instance overwrites the first.
	/// </summary>
	protected static CSGameManager s_Instance = null;

	public static CSGameManager Instance
	{
		get
		{
			return s_Instance;
		}
	}

    #endregion
    static public bool s_IsMove = true;

    /// <summary>
    /// The text is kept in m_GameText and only applied when the asynchronous load finishes, so the
    /// panel shows whatever m_GameText holds at that moment.
    /// </summary>
    public void EnableGameText( string _Text )
    {
        if (m_IsEnableText == false)
        {
            m_IsEnableText = true;
            m_GameText = _Text;
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("GameTextPanel", "UIPanels", true,
                LoadingTextCallBack, CSCoreObjectScript.Instance.UIRoot);
        }
    }

    /// <summary>
    /// Expects the loaded prefab to carry a CSGameTextPanelManager.
    /// </summary>
    private void LoadingTextCallBack(GameObject _Panel)
    {
        _Panel.GetComponent<CSGameTextPanelManager>().EnableText(m_GameText);
    }

    private string m_GameText;


    /// <summary>
    /// Each battle component gets its own new CSGameData, and this gameObject is registered with
    /// the socket manager as a message receiver.
    /// </summary>
    private void Awake()
    {

        s_Instance = this;
        m_GameData = new CSGameData();
        // 為了可以讓CSGameManager之下的gameObject收到坐直changenr by server
        CSSocketClientManager.Instance.AddMessageReceiver(this.gameObject);
    }

    /// <summary>
    /// Undoes Awake: clears the singleton, destroys the loaded UI panel if any, and unregisters
    /// from the socket manager.
    /// </summary>
    private void OnDestroy()
    {
        s_Instance = null;

        if (m_Panel != null)
        {
            Object.Destroy(m_Panel);
            m_Panel = null;
        }
        m_GameUIManager = null;
        CSSocketClientManager.Instance.RemoveMessageReceiver(this.gameObject);
    }

    // Use this for initialization
	void Start () 
    {
        // 把UI畫出來
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("GamePlayPanel", "UIPanels", true,
            LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
    }

    // 把UI畫出來
    private void LoadingCallBack(GameObject _Panel)
    {
        // Reparents the panel under UIRoot and resets local position and scale so it sits at the
        // UI origin at unit size.
        m_Panel = _Panel;
        m_Panel.transform.parent = CSCoreObjectScript.Instance.UIRoot.transform;
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.transform.localScale = new Vector3(1, 1, 1);
        // Until this line runs, m_GameUIManager is null, so GetUI, AddScore and
        // InitialWeaponInformation depend on the panel having loaded.
        m_GameUIManager = m_Panel.gameObject.GetComponent<CSGameUIManager>();

        // 暫時
        m_PartMapping.Add(CSEquipmentPart.Pistol);
        // Entry order is the contract: index i of m_PartMapping decides the equipment part read
        // for m_WeaponInformation[i].
        m_PartMapping.Add(CSEquipmentPart.Rifle);
        m_PartMapping.Add(CSEquipmentPart.Hand);
        m_PartMapping.Add(CSEquipmentPart.Pelt);

        // Example: i = 1 reads the item equipped on the Rifle part, looks up its weapon data and
        // copies the model and damage; because Rifle is not Hand, accuracy, rate, clip size,
        // bullet ID and the bullet item's current amount are also filled.
        for (var i = 0; i < m_WeaponInformation.Length; i++)
        {
            // 初始化武器資料
            WeaponInformation Weapon = new WeaponInformation();
            m_WeaponInformation[i] = Weapon;
            // Unboxes the enum stored in the ArrayList before asking CSPlayerData for the equipped
            // item ID.
            string itemID = CSPlayerData.Instance.GetEquipment((CSEquipmentPart)m_PartMapping[i]);

            CSWeaponData weaponData = CSWeaponDataManager.Instance.GetDataByID(itemID);
            Weapon.m_ModelName = weaponData.m_ModelName;
            Weapon.m_WeaponDamage = weaponData.GetBattleDanage();

            // 槍是特別處理
            if ((int)m_PartMapping[i] != (int)CSEquipmentPart.Hand)
            {
                Weapon.m_Accuracy = weaponData.GetBattleHitRate();
                Weapon.m_ShootSpeed = weaponData.GetBattleAtkSpeed();
                Weapon.m_ClipBulletCount = weaponData.GetBattleAmmo();

                // 武器的子彈
                CSItem Item = CSItemManager.Instance.GetDataByID(weaponData.m_BulletID);
                // Stores the bullet item ID so the later reload and sync methods can look up the
                // same CSItem.
                Weapon.m_WeponBulletID = weaponData.m_BulletID;
                Weapon.m_AllBullet = Item.m_NowUserAmount;
            }
        }
        // Waits one second, and InitialWeaponInformation then retries every 0.1 seconds until the
        // player controller exists.
        Invoke("InitialWeaponInformation", 1.0f);
    }

    // player 打開aim sprite else close aim sprite
    // player 只要裝備狀態改變
	public void EnableCrossHair( bool _Enable )
    {
        // Requires CSPlayerControllerScript.Instance and a vp_SimpleCrosshair on its player
        // object.
        vp_SimpleCrosshair simpleCrossHair = CSPlayerControllerScript.Instance.m_PlayerObject.GetComponent<vp_SimpleCrosshair>();
        simpleCrossHair.enabled = _Enable;
    }

    /// <summary>
    /// Returns up to _Count friend IDs drawn at random with replacement, so duplicates are
    /// possible; the result is empty when the player has no friends or _Count is 0 or negative, and
    /// _Count is capped at the friend count.
    /// </summary>
    public ArrayList GetFBFriend(int _Count)
    {
        Debug.Log("Player Try Get FB Friend Id");
        Debug.Log("Player  FB Friend Count " + CSPlayerData.Instance.GetFriendData().Count );

        Debug.Log("Player  Get Count " + _Count);

        ArrayList rtn = new ArrayList();

        if (CSPlayerData.Instance.GetFriendData().Count == 0)
        {
            Debug.Log("This Player NO Friend");
            return rtn;
        }
        if (_Count == 0)
        {
            Debug.Log("Player Get Count = 0  Fuck U");
            return rtn;
        }

        if (_Count > CSPlayerData.Instance.GetFriendData().Count)
        {
            _Count = CSPlayerData.Instance.GetFriendData().Count;
        }

        for (int i = 0; i < _Count; i++)
        {
            // Random.Range on floats can return its maximum, so the upper bound is Count - 0.1 and
            // then floored; with 3 friends the value lies in 0 to 2.9 and floors to index 0, 1 or
            // 2.
            CSFacebookFriend friend = (CSFacebookFriend)CSPlayerData.Instance.GetFriendData()[Mathf.FloorToInt(Random.Range(0, CSPlayerData.Instance.GetFriendData().Count - 0.1f))];
            Debug.Log("Player Get Friend ID = " + (friend.id));
            rtn.Add(friend.id);
        }
        Debug.Log("Player Get Friend ID return Count" + rtn.Count);
        return rtn;
    }

    /// <summary>
    /// Polls until the player controller exists, then initializes the inventory with "first",
    /// forces the cursor and lets the UI build its gun display.
    /// </summary>
    private void InitialWeaponInformation()
    {
        if (CSPlayerControllerScript.Instance == null)
        {
            Invoke("InitialWeaponInformation", 0.1f);
            return;
        }
        vp_SimpleInventory inventory = CSPlayerControllerScript.Instance.m_PlayerObject.GetComponent<vp_SimpleInventory>();
        inventory.InitialWeaponInformation("first");
        // 如果Game Manager 被摧毀 kill戰鬥鏡頭的控制
        vp_FPInput fpInput = CSPlayerControllerScript.Instance.m_PlayerObject.GetComponent<vp_FPInput>();
        fpInput.ForceCursor = true;
        m_GameUIManager.InitGun();
    }

    // 殭屍的自我摧毀
    public void ZombieDestroySelf( GameObject _Zombie )
    {
        // 區分模式處理殭屍的摧毀
        string nowPlayMode = CSPlayerControllerScript.Instance.m_NowPlayMode;
        // Hands the zombie to the current floor in "Normal" mode or the current module in "Death"
        // mode; it returns quietly when no floor or module exists, and any other mode string,
        // including "PvP" handled in SpawnZombieS2, takes no action.
        if (nowPlayMode == "Normal")
        {
            GameObject floorObj = CSStageManager.Instance.GetNowFloorObj();
            if (floorObj == null)
            {
                return;
            }
            CSFloorSystemScript floor = floorObj.GetComponent<CSFloorSystemScript>();
            floor.DestroyZombie( _Zombie );
            return;
        }
        else if (nowPlayMode == "Death" )
        {
            GameObject moduleObj = CSDeathModeStageManger.Instance.GetNowModuleObj();
            if (moduleObj == null)
            {
                return;
            }
            CSDeathModeSpawnZombieManager spawnManager = moduleObj.GetComponent<CSDeathModeSpawnZombieManager>();
            spawnManager.DestroyZombie(_Zombie);
            return;
        }
    }

    /// <summary>
    /// Scheduled by name one second after a successful SetWeapon; does nothing if the player object
    /// has no vp_SimpleInventory.
    /// </summary>
    public void ResetNowUseWeaponInformation()
    {
        vp_SimpleInventory inventory = CSPlayerControllerScript.Instance.m_PlayerObject.GetComponent<vp_SimpleInventory>();

        if (inventory != null)
        {
            inventory.ResetNowUseWeaponInformation();
        }
    }

    /// <summary>
    /// Refreshes the totals of slots 0, 1 and 3 from the item store, skipping the hand slot that
    /// has no bullet ID, then re-initializes the inventory in "reload" mode.
    /// </summary>
    public void ReloadGammingWeaponBullet()
    {
        for (var i = 0; i < m_WeaponInformation.Length; ++i)
        {
            if (i != 2)
            {
                // 武器的子彈
                string itemID = m_WeaponInformation[i].m_WeponBulletID;
                CSItem Item = CSItemManager.Instance.GetDataByID(itemID);
                m_WeaponInformation[i].m_AllBullet = Item.m_NowUserAmount;
                Debug.Log(i + "  m_AllBullet  " + m_WeaponInformation[i].m_AllBullet);
            }
        }

        vp_SimpleInventory inventory = CSPlayerControllerScript.Instance.m_PlayerObject.GetComponent<vp_SimpleInventory>();
        inventory.InitialWeaponInformation("reload");
       
        // 如果Game Manager 被摧毀 kill戰鬥鏡頭的控制
        vp_FPInput fpInput = CSPlayerControllerScript.Instance.m_PlayerObject.GetComponent<vp_FPInput>();
        fpInput.ForceCursor = true;
    }

#region 打昏時戰鬥更新

    // 打昏時的更新方塊
    public void UpdateWeaponBulletCountToClientAndServer(System.Action CallBack)
    {
        // Server
        m_UpdateWeaponBulletCountToServerCallback = null;
        // Clears both callbacks and stores CallBack only as the server-and-client callback;
        // passing null below keeps the server-only callback empty, so a successful reply ends in
        // UpdateWeaponBulletCountToClient running CallBack.
        m_UpdateWeaponBulletCountToServerAndClientCallback = null;
        if (CallBack != null)
        {
            m_UpdateWeaponBulletCountToServerAndClientCallback = CallBack;
        }
        // 只作道Server的更新 不管CLIENT
        UpdateWeaponBulletCountToServer(null);
    }

    /// <summary>
    /// Copies the inventory's pistol, rifle and pelt counts into slots 0, 1 and 3, then writes each
    /// into its bullet item's m_NowUserAmount before running CallBack; values are parsed through
    /// ToString, and a missing key throws.
    /// </summary>
    public void UpdateWeaponBulletCountToClient(System.Action CallBack)
    {
        // update the player bullet
        vp_SimpleInventory simpleInventory = CSPlayerControllerScript.Instance.m_PlayerObject.GetComponent<vp_SimpleInventory>();
        Hashtable weaponInfo = simpleInventory.GetNowWeaponInformation();
        m_WeaponInformation[0].m_AllBullet = int.Parse(weaponInfo["PistolBulletCount"].ToString());
        m_WeaponInformation[1].m_AllBullet = int.Parse(weaponInfo["RifleBulletCount"].ToString());
        m_WeaponInformation[3].m_AllBullet = int.Parse(weaponInfo["PeltBulletCount"].ToString());

        for (var i = 0; i < m_WeaponInformation.Length; i++)
        {
            if (i != 2)
            {
                CSItem Item = CSItemManager.Instance.GetDataByID(m_WeaponInformation[i].m_WeponBulletID);
                Item.m_NowUserAmount = m_WeaponInformation[i].m_AllBullet;
            }
        }

        if (CallBack != null)
        {
            CallBack();
        }
    }

    /// <summary>
    /// When connected, sends the bullets used since the last sync: for a baseline of 30 and an
    /// inventory count of 22, 30 minus 22 gives 8, sent as the count, and the baseline becomes 22
    /// so the next sync sends only later use; when disconnected it goes to the title and stores no
    /// callback.
    /// </summary>
    public void UpdateWeaponBulletCountToServer(System.Action _UpdateWeaponBulletCountToServerCallback)
    {
        // check給server的callback
        if( CSSocketClient.Instance.Connected() )
        {
            m_UpdateWeaponBulletCountToServerCallback = _UpdateWeaponBulletCountToServerCallback;
            
            // update the player bullet
            vp_SimpleInventory simpleInventory = CSPlayerControllerScript.Instance.m_PlayerObject.GetComponent<vp_SimpleInventory>();
            Hashtable weaponInfo = simpleInventory.GetNowWeaponInformation();
		    
            int pistolDiff = m_WeaponInformation[0].m_AllBullet - int.Parse(weaponInfo["PistolBulletCount"].ToString());
            int rifleDiff = m_WeaponInformation[1].m_AllBullet - int.Parse(weaponInfo["RifleBulletCount"].ToString());
            int peltDiff = m_WeaponInformation[3].m_AllBullet - int.Parse(weaponInfo["PeltBulletCount"].ToString());

            // Order pistol, rifle, pelt must match the indices 0, 1 and 2 read in
            // updateItemsDataC2S.
            ArrayList DiffAmount = new ArrayList();
            DiffAmount.Add(pistolDiff);
            DiffAmount.Add(rifleDiff);
            DiffAmount.Add(peltDiff);

            m_WeaponInformation[0].m_AllBullet = int.Parse(weaponInfo["PistolBulletCount"].ToString());
            m_WeaponInformation[1].m_AllBullet = int.Parse(weaponInfo["RifleBulletCount"].ToString());
            m_WeaponInformation[3].m_AllBullet = int.Parse(weaponInfo["PeltBulletCount"].ToString());

            updateItemsDataC2S( DiffAmount );
        }else
        {
            GoToTitle();
        }
    }


	/// <summary>
	/// Builds an itemlist of itemid/count tables, three bullet entries first and then one per item
	/// in the UI's used-item list, and sends it with type 0; _DiffAmount must hold three boxed
	/// ints, since the (int) unboxing cast fails for any other type.
	/// </summary>
	public void updateItemsDataC2S(ArrayList _DiffAmount )
	{
		ArrayList itemlist = new ArrayList();

		Hashtable pistolBullet = new Hashtable();
		Hashtable rifleBullet = new Hashtable();
		Hashtable peltBullet = new Hashtable();
		pistolBullet.Add("itemid",m_WeaponInformation[0].m_WeponBulletID);
        pistolBullet.Add("count", (int)_DiffAmount[0]);
		
		rifleBullet.Add("itemid",m_WeaponInformation[1].m_WeponBulletID);
        rifleBullet.Add("count", (int)_DiffAmount[1]);
		
		peltBullet.Add("itemid",m_WeaponInformation[3].m_WeponBulletID);
        peltBullet.Add("count", (int)_DiffAmount[2]);
		
		itemlist.Add(pistolBullet);
		itemlist.Add(rifleBullet);
		itemlist.Add(peltBullet);

        // 將使用的物品也加進去!
        if (CSGameUIManager.Instance.GetUseItemDataArray().Count != 0)
        {
            for (int i = 0; i < CSGameUIManager.Instance.GetUseItemDataArray().Count; i++)
            {
                Hashtable usedItem = new Hashtable();

                CSItemData tempData = CSGameUIManager.Instance.GetUseItemDataArray()[i] as CSItemData;
                usedItem.Add("itemid", tempData.m_ID);
                usedItem.Add("count", tempData.m_Count);
                itemlist.Add(usedItem);
            }
        }

        Hashtable h = new Hashtable();
		h.Add("itemlist", itemlist);
		h.Add("type", 0);
		
		CSSocketClientManager.Instance.SendSocketToServer("updateItemsDataC2S",h);
	}

	/// <summary>
	/// Result 0 runs the server-only callback if one is set, otherwise syncs counts to the client
	/// items with the combined callback, which may be null; any other result clears both callbacks
	/// without running them.
	/// </summary>
	private void updateItemsDataS2C(Hashtable parameter)
	{
		int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            if (m_UpdateWeaponBulletCountToServerCallback != null)
            {
                m_UpdateWeaponBulletCountToServerCallback();
                // 取消callback
                m_UpdateWeaponBulletCountToServerCallback = null;
            }else
            {
                UpdateWeaponBulletCountToClient(m_UpdateWeaponBulletCountToServerAndClientCallback);
                // 取消callback
                m_UpdateWeaponBulletCountToServerAndClientCallback = null;
            }
            Debug.Log("Update Done");
        }else
        {
            // 取消callback
            m_UpdateWeaponBulletCountToServerCallback = null;
            m_UpdateWeaponBulletCountToServerAndClientCallback = null;
        }
		Debug.Log(result);
	}

    //更新玩家
    public void UpdatePlayerData()
    {
        // For each equipped ID, logs the bullet item when the ID is a weapon or the item itself
        // otherwise; nothing is changed, and each element is cast to string by the foreach.
        ArrayList equipmentList = CSPlayerData.Instance.GetAllEquipmentPartData();
        foreach (string s in equipmentList)
        {
            // 認定當前裝備中的物品為武器
            CSWeaponData weaponData = CSWeaponDataManager.Instance.GetDataByID(s);
            CSItem item = null;
            // 裝備中的材料以及子彈使用　不屬於武器
            if (weaponData != null)
            {
                item = CSItemManager.Instance.GetDataByID(weaponData.m_BulletID);
            }
            else
            {
                item = CSItemManager.Instance.GetDataByID(s);
            }
            if (item != null)
            {
                Debug.Log(item.m_ID + " " + item.m_NowUserAmount.ToString());
            }
        }
    }

#endregion

    /// <summary>
    /// Null until the battle panel has finished loading.
    /// </summary>
    public CSGameUIManager GetUI()
    {
        return m_GameUIManager;
    }

#region Weapon
	/// <summary>
	/// Maps a model name to the weapon number used by the player event system: group g (1 pistol to
	/// 4 pelt) and variant v give (g - 1) * 3 + v, so "2_2Rifle" gives 3 + 2 = 5; unknown names
	/// give 100.
	/// </summary>
	public int GetWeaponNumber(string _ModelName)
	{
		if(_ModelName == "1_1Pistol") return 1;
		if(_ModelName == "1_2Pistol") return 2;
		if(_ModelName == "1_3Pistol") return 3;
		if(_ModelName == "2_1Rifle") return 4;
		if(_ModelName == "2_2Rifle") return 5;
		if(_ModelName == "2_3Rifle") return 6;
		if(_ModelName == "3_1Hand") return 7;
		if(_ModelName == "3_2Hand") return 8;
		if(_ModelName == "3_3Hand") return 9;
		if(_ModelName == "4_1Pelt") return 10;
		if(_ModelName == "4_2Pelt") return 11;
		if(_ModelName == "4_3Pelt") return 12;
		return 100;
	}

	/// <summary>
	/// Uses the enum's integer value directly as the slot index, so it only selects the intended
	/// weapon while that value equals the slot order of m_PartMapping.
	/// </summary>
	public bool ChangeWeapon(CSEquipmentPart _EquipmentPart)
	{
		return SetWeapon((int)_EquipmentPart);
	}

	/// <summary>
	/// Returns false for an empty slot and throws for a part outside 0 to 3; on an accepted switch
	/// it records the slot and resets the inventory's current weapon after one second.
	/// </summary>
	public bool SetWeapon(int part)
	{
		if (m_WeaponInformation[part] == null) return false;

		int model = GetWeaponNumber(m_WeaponInformation[part].m_ModelName);

		bool switched = vp_FPPlayerEventHandler.Instance.SetWeapon.TryStart<int>(model);

		if(switched)
		{
			Debug.Log(part);
			m_NowWeaponPart = part;
            Invoke("ResetNowUseWeaponInformation", 1.0f);
		}
        return switched;
	}

	private void CreateCrosshair()
	{
    }

	/// <summary>
	/// Returns the current slot's clip size as set at load.
	/// </summary>
	public int GetNowBulletCount()
	{
        return m_WeaponInformation[m_NowWeaponPart].m_ClipBulletCount;
	}
	
	/// <summary>
	/// Maps a kind string to its slot's damage; any other string gives 0.
	/// </summary>
	public float GetWeaponDamage(string _kind)
	{
        if (_kind == "Pistol" )
        {
            return m_WeaponInformation[0].m_WeaponDamage;
		}
        if (_kind == "Rifle")
        {
            return m_WeaponInformation[1].m_WeaponDamage;
        }
        if (_kind == "Hand")
        {
            return m_WeaponInformation[2].m_WeaponDamage;
        }
        if (_kind == "Pelt")
        {
            return m_WeaponInformation[3].m_WeaponDamage;
        }
		return 0f;
	}
#endregion

#region SpawnZombie
    /// <summary>
    /// True while a zombie prefab load is in flight, so SpawnZombieS1 starts at most one load at a
    /// time.
    /// </summary>
    private bool m_IsSpawningZombie = false;

    // 要照著順序叫殭屍出來
    private List<CSSpawnZombieData> m_SpawnZombieDataList = new List<CSSpawnZombieData>();

    /// <summary>
    /// Queues _ZombieCount entries with a random kind and spawn point from m_LevelZombieData, whose
    /// lists SetWaveZombieData must have filled and left non-empty, then starts the queue.
    /// </summary>
    public void SpawnZombie(int _ZombieCount)
    {
        if (_ZombieCount != 0)
        {
            for (int i = 0; i < _ZombieCount; i++)
            {
                CSSpawnZombieData spawnData = new CSSpawnZombieData();

                Vector3 SpawnPos = m_LevelZombieData.m_ZombieSpawnPoint[Random.Range(0, m_LevelZombieData.m_ZombieSpawnPoint.Count)].transform.position;
                string SpawnKind = m_LevelZombieData.m_ZombieKind[Random.Range(0, m_LevelZombieData.m_ZombieKind.Count)];
                spawnData.m_ZombieKind = SpawnKind;
                spawnData.m_ZombiePos = SpawnPos;
                m_SpawnZombieDataList.Add(spawnData);
            }
        }

        SpawnZombieS1();
    }

    /// <summary>
    /// Appends the given entries in their order, then starts the queue.
    /// </summary>
    public void SpawnZombie(List<CSSpawnZombieData> _s)
    {
        if (_s.Count != 0)
        {
            for (int i = 0; i < _s.Count; i++)
            {
                m_SpawnZombieDataList.Add(_s[i]);
            }
        }
        SpawnZombieS1();
    }

    /// <summary>
    /// Does nothing on an empty queue; a head entry without a zombie kind is dropped through
    /// SpawnZombieS4, otherwise its prefab load starts unless one is already running.
    /// </summary>
    private void SpawnZombieS1()
    {
        if (m_SpawnZombieDataList.Count != 0)
        {
            if (m_SpawnZombieDataList[0].m_ZombieKind != null)
            {
                if ( m_IsSpawningZombie == false)
                {
                    m_IsSpawningZombie = true;
                    CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_SpawnZombieDataList[0].m_ZombieKind, "Zombie", true, SpawnZombieS2);
                }
            }
            else
            {
                SpawnZombieS4();
            }
        }
    }

    /// <summary>
    /// The head entry stays queued until SpawnZombieS4 so SpawnZombieS3 can still read its effect
    /// position; the zombie is registered in the current mode's zombie array and given the level's
    /// bonuses.
    /// </summary>
    private void SpawnZombieS2(GameObject _Zombie)
    {
        _Zombie.transform.position = m_SpawnZombieDataList[0].m_ZombiePos;

        // 如果是普通模式
        if (CSPlayerControllerScript.Instance.m_NowPlayMode == "Normal")
        {
            CSStageManager.Instance.GetNowFloorObj().GetComponent<CSFloorSystemScript>().GetZombieArray().Add(_Zombie);
        }
        // 如果是死亡模式
        else if (CSPlayerControllerScript.Instance.m_NowPlayMode == "Death")
        {
            CSDeathModeStageManger.Instance.GetNowModuleObj().GetComponent<CSDeathModeSpawnZombieManager>().GetZombieArray().Add(_Zombie);
        }
        else if (CSPlayerControllerScript.Instance.m_NowPlayMode == "PvP")
        {
            CSPvPStageManager.Instance.GetNowFloorObj().GetComponent<CSPVPFloorSystemScript>().GetZombieArray().Add(_Zombie);
        }

        
        CSZombieBaseScript script = _Zombie.GetComponent<CSZombieBaseScript>();
        if (script != null)
        {
            script.SetZombieData(m_LevelZombieData.m_Addition_HP, m_LevelZombieData.m_Addition_ATK, m_LevelZombieData.m_Addition_DEF,
                        m_LevelZombieData.m_Addition_Move, m_LevelZombieData.m_Addition_Speed);
        }

        if (m_SpawnZombieDataList[0].m_EffectKind != null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_SpawnZombieDataList[0].m_EffectKind, "Zombie", true, SpawnZombieS3);
        }
        else
        {
            SpawnZombieS4();
        }
    }

    /// <summary>
    /// Places the effect at the head entry's effect position, pointing down, then moves the queue
    /// on.
    /// </summary>
    private void SpawnZombieS3(GameObject _SpawnEffect)
    {
        _SpawnEffect.transform.position = m_SpawnZombieDataList[0].m_EffectPos;
        _SpawnEffect.transform.forward = Vector3.down;
        SpawnZombieS4();
    }

    /// <summary>
    /// Removes the finished head and re-enters SpawnZombieS1, so the chain keeps going until the
    /// queue is empty.
    /// </summary>
    private void SpawnZombieS4()
    {
        m_SpawnZombieDataList.RemoveAt(0);
        m_IsSpawningZombie = false;
        SpawnZombieS1();
    }
#endregion

#region 關卡類型

    /// <summary>
    /// Replaces the level bonuses, zombie kinds (IDs turned into strings) and spawn points; it must
    /// run before SpawnZombie(int) and before any queued zombie reaches SpawnZombieS2.
    /// </summary>
    public void SetWaveZombieData(CSLevel _Level, GameObject[] _SpawnZombieData)
    {
        m_LevelZombieData.m_Addition_ATK = _Level.m_Addition_ATK;
        m_LevelZombieData.m_Addition_DEF = _Level.m_Addition_DEF;
        m_LevelZombieData.m_Addition_HP = _Level.m_Addition_HP;
        m_LevelZombieData.m_Addition_Move = _Level.m_Addition_Move;
        m_LevelZombieData.m_Addition_Speed = _Level.m_Addition_Speed;

        // Spawn Zombie
        m_LevelZombieData.m_ZombieKind.Clear();
        for (int i = 0; i < _Level.m_ZombieID.Count; i++)
        {
            m_LevelZombieData.m_ZombieKind.Add(_Level.m_ZombieID[i].ToString());
        }

        // Spawn Position
        m_LevelZombieData.m_ZombieSpawnPoint.Clear();
        for (int i = 0; i < _SpawnZombieData.Length; i++)
        {
            m_LevelZombieData.m_ZombieSpawnPoint.Add(_SpawnZombieData[i]);
        }
        
    }
#endregion

#region 外部脚本调取方式

    public CSGameData GetGameData()
    {
        return m_GameData;
    }

    public void AddShootHeadCount()
    {
        m_GameData.m_ShootHeadCount++;
    }

    public void AddShootZombieCount()
    {
        m_GameData.m_ShootZombieCount++;
    }

    public void AddShootBulletCount()
    {
        m_GameData.m_ShootBulletCount++;
    }

    /// <summary>
    /// Also pushes the new total to the UI, so it needs the battle panel loaded.
    /// </summary>
    public void AddScore(int Value)
    {
        m_GameData.m_ScoreValue += Value;
        m_GameUIManager.SetScore(m_GameData.m_ScoreValue);
    }

    /// <summary>
    /// Adds this battle's kills to the level's stored total; with a stored 95 and 5 kills here the
    /// sum is 100, and on a Live level that multiple of 100 unlocks the total-kill mission with
    /// 100.
    /// </summary>
    public void AddKillZombieCount()
    {
        m_GameData.m_KillZombieCount++;
        //死亡模式下
        int count = m_GameData.m_KillZombieCount + CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel).m_TotalKillZombieCount;
        if ((count) % 100 == 0 && CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel).m_Type == CSLevelPlayType.Live)
        {        
            CSMissionManager.Instance.UnLockMissionByMissionType(MISSION_TYPE.BATTLE, VARIABLE_TYPE.DEATH_TOTALKILL, count);
        }
    }

    /// <summary>
    /// On a Live level every boss kill reports the new battle boss count to the missions.
    /// </summary>
    public void AddKillZombieBossCount()
    {
        m_GameData.m_KillBossCount++;
        //死亡模式下
        if (CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel).m_Type == CSLevelPlayType.Live)
        {
            CSMissionManager.Instance.UnLockMissionByMissionType(MISSION_TYPE.BATTLE, VARIABLE_TYPE.DEATH_BEATBOSS, m_GameData.m_KillBossCount);
        }
    }

    public void SetEndHealth(float Health)
    {
        m_GameData.m_EndHealth = Health;
    }

    public void AddBoomZombieCount()
    {
        m_GameData.m_BoomZombieCount++;
    }

    public void AddKillEatingBaitZombieCount()
    {
        m_GameData.m_KillEatingBaitZombieCount++;
    }

    public void AddChainsawZombieCount()
    {
        m_GameData.m_ChainsawZombieCount++;
    }

    public void SetHaveUnderAttack()
    {
        m_GameData.m_HaveUnderAttack = true;
    }

    public void SetHaveUseTools()
    {
        m_GameData.m_HaveUseTools = true;
    }

    public void SetHaveUseBait()
    {
        m_GameData.m_HaveUseBait = true;
    }

#endregion

    /// <summary>
    /// Unpauses the player before switching modules.
    /// </summary>
    public void LeaveBattle()
    {
        vp_FPPlayerEventHandler.Instance.Pause.Set.Invoke(false);
        CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE);
    }

	/// <summary>
	/// Also loads "NullScene" after switching to the login module; UpdateWeaponBulletCountToServer
	/// calls it when the socket is not connected.
	/// </summary>
	public void GoToTitle()
	{
		vp_FPPlayerEventHandler.Instance.Pause.Set.Invoke(false);
		CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.LOGIN_MODULE);
        UnityEngine.Application.LoadLevel("NullScene");
	}

    /// <summary>
    /// Requires PlayerObj to have been assigned.
    /// </summary>
    public void OnPlayerSetActive( bool _Active )
    {
        PlayerObj.SetActive(_Active);
    }

#region SpawnZombie
    //  Spawn Zombie //
    public CSLevelZombieData m_LevelZombieData = new CSLevelZombieData();
   
    #endregion

}

/// <summary>
/// Only Null is defined, the default of WeaponInformation.m_WeaponName.
/// </summary>
public enum WeaponName
{
	Null,
}
