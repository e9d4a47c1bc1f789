/*
 * Drives the Death-mode level flow. Start loads the level scene, then the player, in chained
 * callbacks. It then picks a random path, binds the player to its spline and configures the spawn
 * manager found on the scene module. Each arrival at a block (ArriveNextWaveStep1, then Step2 one
 * second later) moves the block forward, reloads the wave settings, turns the camera and shows a
 * banner whose callback is BeginSpawn. When a wave is cleared, the spawn manager calls
 * ChangeToNextWaveStep1; the slot UI then leads through Step2 and Step3, which advance
 * m_LevelWaveID and send the player on.
 */
using UnityEngine;
public class CSDeathModeStageManger : MonoBehaviour {
    
	public int m_NowWave;
	public int m_BlockCount;
	/// <summary>
	/// Zero until the first arrival; ArriveNextWaveStep1 increments it before use, so block number
	/// minus one is the current block.
	/// </summary>
	public int m_NowBlock = 0;
	private GameObject m_NowModule;

    /// <summary>
    /// ID of the level record used for the wave settings; incremented after each cleared wave, so
    /// the next wave reads the following record.
    /// </summary>
    public int m_LevelWaveID;

	/// <summary>
	/// One-based, as taken from the level's path list.
	/// </summary>
	public int m_PathNumber;
	
    #region Signleton
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	protected static CSDeathModeStageManger s_Instance = null;
	public static CSDeathModeStageManger Instance
	{
		get
		{
			if(s_Instance == null)
			{
				// AddComponent runs Awake at once on an active object, so s_Instance is assigned
				// before the getter returns.
				GameObject obj = new GameObject ("CSDeathModeStageManger");
				obj.AddComponent<CSDeathModeStageManger>();
				Debug.Log("add GameObject");
			}
			return s_Instance;
		}
	}
    #endregion
	
	#region GetSetFunction
	public GameObject GetNowModuleObj()
	{
		return m_NowModule;
	}
	public int GetNowPath()
	{
		return m_PathNumber;
	}
	public int GetNowBlock()
	{
		return m_NowBlock;
	}
	
	public void AddObjToNowFloor(GameObject _Obj)
	{
		_Obj.transform.parent = m_NowModule.transform;
	}
	
	public bool CheckPlayerTouchtopPointIsRight(GameObject _StopPoint)
	{
		CSDeathModeSpawnZombieManager CSSpawn = m_NowModule.GetComponent<CSDeathModeSpawnZombieManager>();
		
		// No minus one here: the current block is m_NowBlock minus one, so this reads the stop
		// point of the next block. Before the first arrival, that is block 0.
		GameObject nextStopPoint = CSSpawn.m_UniSplineInformation[m_PathNumber-1].m_BlockInformation[m_NowBlock].m_StopPoint;
		
		
		if(nextStopPoint == _StopPoint)
		{
			return true;
		}
		return false;
	}
	#endregion
	
	
	void Awake()
	{
		s_Instance = this;	
	}
	
	void OnDestroy()
	{
		s_Instance = null;	
	}
	// Use this for initialization
	void Start () {

		m_LevelWaveID = int.Parse(CSGameData.m_GameLevel.ToString());
				CSLevel levelDataNow = CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel);
		
		// The player load is chained in the callback because the spawn manager lives on this
		// loaded scene module.
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(levelDataNow.m_SceneName,"SceneDeath",true,LoadingSceneCallBack);
	}
	
	 void LoadingSceneCallBack(GameObject _Panel)
	{
        m_NowModule = _Panel;
		
		string roleID = CSPlayerData.Instance.Role;
				CSRole roleDataNow = CSRoleManager.Instance.GetDataByID(roleID);
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(roleDataNow.m_ModelName,"character",true,LoadingPlayerCallBack);
	}
	
	 void LoadingPlayerCallBack(GameObject _Panel)
	{
		m_LevelWaveID = int.Parse(CSGameData.m_GameLevel.ToString());
		CSLevel levelDataNow = CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel);

		CSDeathModeSpawnZombieManager CSSpawn = m_NowModule.GetComponent<CSDeathModeSpawnZombieManager>();
		GameObject _PlayerObj = _Panel;
		CSPlayerControllerScript CSPlayer = _PlayerObj.GetComponent<CSPlayerControllerScript>();
		CSGameManager.Instance.PlayerObj = _PlayerObj.transform.GetChild(0).gameObject;
		CSPlayer.m_NowPlayMode = "Death";
		
		// Random.Range(0,3.9f) floors to 0 to 3, e.g. 2.7 gives index 2, so the path list needs at
		// least four entries.
		m_PathNumber = int.Parse(levelDataNow.m_PathList[Mathf.FloorToInt(Random.Range(0,3.9f))].ToString());
		SetPlayerSpline(CSSpawn,CSPlayer,levelDataNow);
		
		
		CSSpawn.SetWaveInformation(levelDataNow.m_Zombie_ProduceCount,levelDataNow.m_Zombie_MaxCount,levelDataNow.m_Zombie_ProduceInterval,levelDataNow.m_Zombie_InitCount);
        CSSpawn.SetZombieInformation(levelDataNow.m_Addition_HP,levelDataNow.m_Addition_Move,
		    levelDataNow.m_Addition_Speed,levelDataNow.m_Addition_ATK,levelDataNow.m_Addition_DEF,
		    levelDataNow.m_ZombieID,levelDataNow.m_BossID);
		
		CSSpawn.GetFriendProfileStep1();
		
		// Defers BeginGame by a short delay after the player is configured.
		Invoke("BeginGame",0.01f);
	}
	
	 void BeginGame()
	{
		CSPlayerControllerScript.Instance.m_BeginGoToNextWave = true;
		vp_FPCamera fpCamera = CSPlayerControllerScript.Instance.m_FPCamera.GetComponent<vp_FPCamera>();
		fpCamera.enabled = false;	
	}
	
	
    #region PlayerMove Control
    /// <summary>
    /// Moves the player onto a new random path and resets the block count, so the next arrival
    /// counts block 1 again.
    /// </summary>
    public void ChangeSpline()
	{
		Debug.Log("ChangeSpline");
		CSLevel levelDataNow = CSLevelManager.Instance.GetDataByID(m_LevelWaveID.ToString());
		m_PathNumber = int.Parse(levelDataNow.m_PathList[Mathf.FloorToInt(Random.Range(0,3.9f))].ToString());
		CSPlayerControllerScript CSPlayer = CSPlayerControllerScript.Instance;
		CSDeathModeSpawnZombieManager CSSpawn = m_NowModule.GetComponent<CSDeathModeSpawnZombieManager>();
		
		SetPlayerSpline(CSSpawn,CSPlayer,levelDataNow);
		
		m_NowBlock = 0;
		
		CSPlayer.m_BeginGoToNextWave = true;
	}
    #endregion
    public void ArriveNextWaveStep1()
    {     
		float showStageDelaySec = 1;
        m_NowWave++;
		m_NowBlock++;
		CSLevel levelDataNow = CSLevelManager.Instance.GetDataByID(m_LevelWaveID.ToString());
        
		CSDeathModeSpawnZombieManager CSSpawn = m_NowModule.GetComponent<CSDeathModeSpawnZombieManager>();
		
		CSSpawn.SetWaveInformation(levelDataNow.m_Zombie_ProduceCount,levelDataNow.m_Zombie_MaxCount,levelDataNow.m_Zombie_ProduceInterval,levelDataNow.m_Zombie_InitCount);
        CSSpawn.SetZombieInformation(levelDataNow.m_Addition_HP,levelDataNow.m_Addition_Move,
		    levelDataNow.m_Addition_Speed,levelDataNow.m_Addition_ATK,levelDataNow.m_Addition_DEF,
		    levelDataNow.m_ZombieID,levelDataNow.m_BossID);
		
		CSSpawn.GetFriendProfileStep1();
		
			// m_NowBlock was just incremented, so minus one selects the block being arrived at.
			CSGameManager.Instance.SetWaveZombieData(levelDataNow,CSSpawn.m_UniSplineInformation[m_PathNumber-1].m_BlockInformation[m_NowBlock-1].m_ZombieSpawnPoint);


		CSPlayerControllerScript.Instance.TweenFPSCam_To_SomeTarget(CSSpawn.m_UniSplineInformation[m_PathNumber-1].m_BlockInformation[m_NowBlock-1].InitLookPoint,null);
		// Step2 waits while the camera turns toward the block's look point.
		Invoke("ArriveNextWaveStep2",showStageDelaySec);
    }
	public void ArriveNextWaveStep2()
	{
		vp_FPCamera fpCamera = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>();
		fpCamera.enabled = true;
		
		fpCamera.Yaw = CSPlayerControllerScript.Instance.m_PlayerObject.transform.localEulerAngles.y;
		fpCamera.Pitch = CSPlayerControllerScript.Instance.m_FPCamera.transform.localEulerAngles.x;
		fpCamera.BaseYaw = CSPlayerControllerScript.Instance.m_PlayerObject.transform.localEulerAngles.y;
		
		CSDeathModeSpawnZombieManager CSSpawn = m_NowModule.GetComponent<CSDeathModeSpawnZombieManager>();
			
		// BeginSpawn has not run yet, so a boss wave still has its ID here and gets the warning;
		// both banners call BeginSpawn when done.
		if(CSSpawn.GetBossID() == null || CSSpawn.GetBossID() == string.Empty)
		{
			CSGameUIManager.Instance.ShowStage(m_NowWave,CSSpawn.BeginSpawn);
		}else
		{
			CSGameUIManager.Instance.ShowWarning(CSSpawn.BeginSpawn);
		}
		
		
		if(!CSGameManager.Instance.GetGameData().m_HaveUnderAttack)
		{
			// m_NowWave was already incremented on arrival, so this passes the count of earlier
			// waves.
			CSMissionManager.Instance.UnLockMissionByMissionType(MISSION_TYPE.BATTLE, VARIABLE_TYPE.DEATH_NOINJURE ,m_NowWave-1);
		}
		
		CSPlayerControllerScript.Instance.SpawnInvisibleWall(true);
	}
	
	public void ChangeToNextWaveStep1()
	{
		CSPlayerControllerScript.Instance.DestroyInvisibleWall();
		CSGameManager.Instance.GetUI().ShowWaveSlot(m_LevelWaveID.ToString(),ChangeToNextWaveStep2);
	}
	
	private void ChangeToNextWaveStep2()
	{
		// The ID is not advanced until Step3, so this still reads the record of the wave just
		// cleared.
		CSLevel levelDataNow = CSLevelManager.Instance.GetDataByID(m_LevelWaveID.ToString());
		CSSlot slotDataNow = CSSlotDataManager.Instance.GetDataByID(levelDataNow.m_SlotID);
		if(slotDataNow != null)
		{
	    	CSGameManager.Instance.ReloadGammingWeaponBullet();
		}
		ChangeToNextWaveStep3();
	}
	
	private void ChangeToNextWaveStep3()
	{
		m_LevelWaveID++;
		vp_FPCamera fpCamera = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>();
		fpCamera.enabled = false;
		CSPlayerControllerScript.Instance.m_BeginGoToNextWave = true;
		CSPlayerControllerScript.Instance.TweenFPSCam_X_AxisToZero();
	}
	
	private void SetPlayerSpline(CSDeathModeSpawnZombieManager _sModule,CSPlayerControllerScript _sPlayer,CSLevel _Level)
	{
        // Path number is one-based, so minus one indexes the spawn manager's path array.
        _sPlayer.m_spline = _sModule.m_UniSplineInformation[m_PathNumber - 1].m_UniSpline;

		_sPlayer.m_iter = _sPlayer.m_spline.Spline.GetIterator();
		_sPlayer.m_iter.SetTransform(_sPlayer.m_spline.transform);
		
		// A second iterator over the same spline and transform, kept separately from m_iter.
		_sPlayer.m_Targetiter = _sPlayer.m_spline.Spline.GetIterator();
		_sPlayer.m_Targetiter.SetTransform(_sPlayer.m_spline.transform);	
	}
}
