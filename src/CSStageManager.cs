/*
 * Drives a level as a chain of floor segments loaded one after another. Start loads the level's
 * scene prefab, picks one of its paths and configures that floor's CSFloorSystemScript, then loads
 * the player character and places it at the path's start. When a floor's wave ends, ChangeManager
 * can sync weapon bullets with the server, shows the wave slot and loads the scene for the next
 * level id. That scene is attached at the current floor's exit door, and its m_New* references
 * become m_Now* once the player enters. When no next level data exists, the floor change runs
 * instead.
 */
using UnityEngine;

public class CSStageManager : MonoBehaviour{

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; Instance creates a manager object whenever it is
	/// null.
	/// </summary>
	protected static CSStageManager s_Instance ;

	/// <summary>
	/// References into the floor the player is on. The m_New* set below mirrors them for the floor
	/// being attached, and ChangeWaveStep2 moves each new reference into its current slot and nulls
	/// the new one.
	/// </summary>
	GameObject      m_NowFloor ;
	GameObject      m_NowFloorInPoint ;
	GameObject      m_NowFloorOutPoint ;
	GameObject      m_NowWaveStopPoint ;
	GameObject      m_NowWaveStopPointLookObj ;
	GameObject      m_NowWaveInDoor ;
	GameObject      m_NowWaveLeaveDoor ;

	GameObject     m_NewFloor ;
	GameObject     m_NewFloorInPoint ;
	GameObject     m_NewFloorOutPoint ; 
	GameObject     m_NewWaveStopPoint ;
	GameObject     m_NewWaveStopPointLookObj ;
	GameObject     m_NewWaveInDoor ;
	GameObject     m_NewWaveLeaveDoor ;
	GameObject     m_InitPlayerPosLookPoint ;
    UniSplineComponent m_NewFloorSpline ;
 
	/// <summary>
	/// Numeric id of the level currently loaded; the next floor is looked up by this value plus
	/// one, so levels chain through consecutive ids.
	/// </summary>
	int m_LevelWaveID = 0 ; 
	/// <summary>
	/// Count of floors entered, starting at 1; ChangeWaveFinish shows it.
	/// </summary>
	int m_NowWaveNumber = 1 ;

	/// <summary>
	/// Zero-based index of the path chosen on the first floor, used to hand its spline to the
	/// player.
	/// </summary>
	int m_PathNumber = 0 ;

	/// <summary>
	/// AddComponent runs Awake at once on the new active object, which sets s_Instance, so the
	/// getter returns the new manager.
	/// </summary>
	public static CSStageManager Instance
	{
		get
		{
			if( s_Instance == null)
			{
				GameObject NewObj = new GameObject("CSStageManager"); 
				NewObj.AddComponent<CSStageManager>();
				Debug.Log("add GameObject");
			}
			return s_Instance;
		}
	}
	void Awake()
	{
		s_Instance = this;
	}
	void OnDestroy()
	{
		s_Instance = null ;
	}
	public GameObject GetNowFloorObj()
	{
		return m_NowFloor ;
	}
	/// <summary>
	/// True only when the touched object is this wave's stop point.
	/// </summary>
	public bool CheckPlayerTouchtopPointIsRight( GameObject _StopPoint )
	{
		if( m_NowWaveStopPoint == _StopPoint )
		{
			return true ;
		}
		return false ;
	}
  
	void Start () 
	{
		m_LevelWaveID = int.Parse(CSGameData.m_GameLevel.ToString()) ;
		CSLevel LevelData = CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel) ;
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( LevelData.m_SceneName , "SceneNormal" , true ,LoadingSceneCallBack ) ;
	} 
	/// <summary>
	/// Path entries are 1-based: Range(0,5) picks one of the first five entries of m_PathList, and
	/// an entry of "2" selects m_UniSplineInformation[1]. The character is loaded only after
	/// m_NowFloor is set, because its callback reads that floor's spline.
	/// </summary>
	void LoadingSceneCallBack( GameObject _Panel )
	{ 
		m_LevelWaveID = int.Parse(CSGameData.m_GameLevel.ToString()) ;
		CSLevel LevelData = CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel) ;
		GameObject SceneObj = _Panel ;
		CSFloorSystemScript SceneObjScript = SceneObj.GetComponent<CSFloorSystemScript>();
		int RandomPath = int.Parse(LevelData.m_PathList[Random.Range(0,5)].ToString()) ;

		RandomPath -=1 ;
		m_NowFloorInPoint = SceneObjScript.m_UniSplineInformation[ RandomPath ].m_StartDoorPointDummy ;
		m_InitPlayerPosLookPoint = SceneObjScript.m_UniSplineInformation[ RandomPath ].m_PlayerAtStartPointLookObj ;
		m_NowFloorOutPoint = SceneObjScript.m_UniSplineInformation[ RandomPath ].m_CorrespondenceDoorPoint ; 
		m_NowWaveStopPoint = SceneObjScript.m_UniSplineInformation[ RandomPath ].m_StopPointInformation.StopPoint ;
		m_NowWaveStopPointLookObj = SceneObjScript.m_UniSplineInformation[ RandomPath ].m_StopPointInformation.StopPointLookObj ;
		m_NowWaveInDoor = SceneObjScript.m_UniSplineInformation[ RandomPath ].m_StartDoorObj ;
		m_NowWaveLeaveDoor = SceneObjScript.m_UniSplineInformation[ RandomPath ].m_EndDoorObj ;
		m_PathNumber = RandomPath ;

		SceneObjScript.SetWaveInformation( LevelData.m_Zombie_ProduceCount , LevelData.m_Zombie_MaxCount , LevelData.m_Zombie_ProduceInterval , LevelData.m_Zombie_InitCount ,SceneObjScript.m_UniSplineInformation[ RandomPath ].m_ZombieSpawnPoint , SceneObjScript.m_UniSplineInformation[ RandomPath ].m_UniSpline );
		SceneObjScript.SetZombieInformation( LevelData.m_Addition_HP , LevelData.m_Addition_Move , LevelData.m_Addition_Speed , LevelData.m_Addition_ATK , LevelData.m_Addition_DEF , LevelData.m_ZombieID , LevelData.m_BossID);
		SceneObjScript.GetFriendProfileStep1();
		CSGameManager.Instance.SetWaveZombieData( LevelData ,  SceneObjScript.m_UniSplineInformation[ RandomPath ].m_ZombieSpawnPoint ) ;
 
		m_NowFloor = SceneObj; 
		string RoleID = CSPlayerData.Instance.Role ;
		CSRole RoleData = CSRoleManager.Instance.GetDataByID(RoleID) ;
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( RoleData.m_ModelName , "character" , true , LoadingCharacterCallBack );
 

	}
	void LoadingCharacterCallBack( GameObject _Panel)
	{
		GameObject NewCharacter = _Panel ; 
 
		CSGameManager.Instance.PlayerObj = NewCharacter.transform.GetChild(0).gameObject;
		CSPlayerControllerScript PlayerScript = NewCharacter.GetComponent<CSPlayerControllerScript> () ;
		// Places the player 0.1 above the start dummy, facing the look object, and gives both
		// spline iterators the path's spline in the spline's transform space.
		Vector3 StartPointPos = m_NowFloorInPoint.transform.position ;
		StartPointPos.y += 0.1f;
		NewCharacter.transform.position = StartPointPos ;
		NewCharacter.transform.LookAt(m_InitPlayerPosLookPoint.transform.position);
		PlayerScript.m_NowPlayMode = "Normal";
		PlayerScript.m_spline = m_NowFloor.GetComponent<CSFloorSystemScript>().m_UniSplineInformation[m_PathNumber].m_UniSpline ;  
		PlayerScript.m_iter = PlayerScript.m_spline.Spline.GetIterator();
		PlayerScript.m_iter.SetTransform(PlayerScript.m_spline.transform);
		PlayerScript.m_Targetiter = PlayerScript.m_spline.Spline.GetIterator();
		PlayerScript.m_Targetiter.SetTransform(PlayerScript.m_spline.transform);
		// The camera is switched off 0.1 seconds later, in StartStep2.
		Invoke("StartStep2" , 0.1f );
		CSPlayerControllerScript.Instance.m_BeginGoToNextWave = true ;
	}
	void StartStep2()
	{
		vp_FPCamera cam = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>() ;
          if(cam != null)
		{
			cam.enabled = false  ;
		}
	}
	public void AddObjToNowFloor( GameObject _Obj )
	{
		_Obj.transform.parent = m_NowFloor.transform  ;
	}
	/// <summary>
	/// Runs once a floor's wave is cleared and disables touch input. With a server connection it
	/// saves bullet counts, reads them back, shows the wave slot and reloads weapons; without one
	/// it goes straight to the wave slot. Both paths end in ChangeWaveStep1.
	/// </summary>
	public void ChangeManager()
	{
		CSGameUIManager.Instance.m_EasyTouch.gameObject.SetActive(false);
		if( CSCoreObjectScript.Instance.IsConnectToServer )
		{
			UpdateWeaponInformationToServerStep1();
		}
		else
		{
			UpdateWeaponInformationToServerStep3();
		}
	}
	void UpdateWeaponInformationToServerStep1()
	{
		Debug.Log( "UpdateWeaponInformationToServerStep1" );
		CSGameManager.Instance.UpdateWeaponBulletCountToServer( UpdateWeaponInformationToServerStep2 );
	}
	public void UpdateWeaponInformationToServerStep2()
	{
		Debug.Log( "UpdateWeaponInformationToServerStep2" );
		CSGameManager.Instance.UpdateWeaponBulletCountToClient( UpdateWeaponInformationToServerStep3 );	
	}
	public void UpdateWeaponInformationToServerStep3()
	{
		Debug.Log( "UpdateWeaponInformationToServerStep3" );
		if( CSCoreObjectScript.Instance.IsConnectToServer )
		{
			CSGameManager.Instance.GetUI().ShowWaveSlot( m_LevelWaveID.ToString() , UpdateWeaponInformationToServerStep4 );
		}
		else
		{ 
			CSGameManager.Instance.GetUI().ShowWaveSlot( m_LevelWaveID.ToString() , ChangeWaveStep1 );
		}
	}
	public void UpdateWeaponInformationToServerStep4()
	{
		Debug.Log( "UpdateWeaponInformationToServerStep4" );
		CSGameManager.Instance.ReloadGammingWeaponBullet();
		ChangeWaveStep1();
	}
	/// <summary>
	/// Looks up the level at the next id. If it exists, its scene is loaded and attached; otherwise
	/// the level has no further waves and ChangeFloor runs.
	/// </summary>
	public void ChangeWaveStep1()
	{
		CSPlayerControllerScript.Instance.DestroyInvisibleWall();
		m_LevelWaveID+=1;
		CSLevel LevelData = CSLevelManager.Instance.GetDataByID( m_LevelWaveID.ToString() );
		if( LevelData != null )
		{
			CSLoadingGameObject.LoadPrefabAndInstanceByAsync( LevelData.m_SceneName , "SceneNormal" , true , ChangeWaveCallBack ); 

		}
		else
		{
			ChangeFloor();
		}
	}
	public void ChangeWaveCallBack( GameObject _Panel )
	{
		CSLevel LevelData = CSLevelManager.Instance.GetDataByID( m_LevelWaveID.ToString() );
		m_NowWaveNumber+=1;
		GameObject NewSceneObj = _Panel ;
		CSFloorSystemScript NewSceneObjScript = NewSceneObj.GetComponent<CSFloorSystemScript>();
		m_NewFloor = NewSceneObj ;
        
		int RandomPath = int.Parse(LevelData.m_PathList[Random.Range(0,5)].ToString()) ;

		RandomPath -=1 ;
		m_NewFloorInPoint = NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_StartDoorPointDummy;
		m_NewFloorOutPoint = NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_CorrespondenceDoorPoint ;
		m_NewFloorSpline = NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_UniSpline ;
		m_NewWaveStopPoint = NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_StopPointInformation.StopPoint ;
		m_NewWaveStopPointLookObj = NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_StopPointInformation.StopPointLookObj ;
		m_NewWaveInDoor = NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_StartDoorObj ;
		m_NewWaveLeaveDoor = NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_EndDoorObj ;

		NewSceneObjScript.SetWaveInformation(LevelData.m_Zombie_ProduceCount ,  LevelData.m_Zombie_MaxCount , LevelData.m_Zombie_ProduceInterval , LevelData.m_Zombie_InitCount , NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_ZombieSpawnPoint , NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_UniSpline );
		NewSceneObjScript.SetZombieInformation( LevelData.m_Addition_HP , LevelData.m_Addition_Move , LevelData.m_Addition_Speed , LevelData.m_Addition_ATK , LevelData.m_Addition_DEF , LevelData.m_ZombieID , LevelData.m_BossID);
		NewSceneObjScript.GetFriendProfileStep1();
		CSGameManager.Instance.SetWaveZombieData( LevelData ,  NewSceneObjScript.m_UniSplineInformation[ RandomPath ].m_ZombieSpawnPoint ) ;
		// Aligns the new floor so its entry dummy sits on the current floor's exit point. The
		// floor is briefly parented under the dummy, so moving and turning the dummy carries it.
		// The dummy copies the exit's forward and turns 180 degrees to face back through the door,
		// then the parenting is reversed.
		m_NewFloorInPoint.transform.parent = null ;
		m_NewFloor.transform.parent = m_NewFloorInPoint.transform ;
		m_NewFloorInPoint.transform.position = m_NowFloorOutPoint.transform.position ;
		m_NewFloorInPoint.transform.forward = m_NowFloorOutPoint.transform.forward ;
		m_NewFloorInPoint.transform.Rotate(0.0f , 180.0f , 0.0f );
		m_NewFloor.transform.parent = null ;
		m_NewFloorInPoint.transform.parent = m_NewFloor.transform ;

		// Offsets within 10 units of zero on x or z snap to zero, so 7.3 becomes 0 while 12 stays.
		Vector3 NowPos = m_NewFloor.transform.position ;
		if(NowPos.x > -10.0f && NowPos.x < 10.0f )
		{
			NowPos.x = 0.0f ;
		}
		if(NowPos.z > -10.0f && NowPos.z < 10.0f )
		{
			NowPos.z = 0.0f ;
		}
		m_NewFloor.transform.position = NowPos ;

		// Both doors on the shared doorway are hidden so the player can pass through;
		// ChangeWaveStep3 shows the new entry door again.
		if(m_NewWaveInDoor != null)
		{
			m_NewWaveInDoor.SetActive(false);
		}
 
		if( m_NowWaveLeaveDoor != null )
		{
			m_NowWaveLeaveDoor.SetActive(false);
		}
		CSPlayerControllerScript.Instance.m_BeginGoToNextWave = true ;
		CSPlayerControllerScript.Instance.TweenFPSCam_X_AxisToZero();
		vp_FPCamera cam = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>();
        cam.enabled = false  ;
	}
	/// <summary>
	/// Destroys the old floor, switches the player to the new floor's spline and moves the new
	/// floor to the origin. The player is parented to the floor during the move so it shifts by the
	/// same offset, then unparented.
	/// </summary>
	public void ChangeWaveStep2() //The Player insert the newwave
	{

		Destroy(m_NowFloor);
		CSPlayerControllerScript.Instance.m_spline = m_NewFloorSpline ;  
		CSPlayerControllerScript.Instance.m_iter = CSPlayerControllerScript.Instance.m_spline.Spline.GetIterator();
		CSPlayerControllerScript.Instance.m_iter.SetTransform(CSPlayerControllerScript.Instance.m_spline.transform);
		CSPlayerControllerScript.Instance.m_Targetiter = CSPlayerControllerScript.Instance.m_spline.Spline.GetIterator();
		CSPlayerControllerScript.Instance.m_Targetiter.SetTransform(CSPlayerControllerScript.Instance.m_spline.transform);
		m_NewFloorSpline = null ;
		m_NowFloor = m_NewFloor ;
		m_NewFloor = null ;
		m_NowFloorInPoint = m_NewFloorInPoint ;
		m_NewFloorInPoint = null ;
		m_NowFloorOutPoint = m_NewFloorOutPoint ;
		m_NewFloorOutPoint = null ; 
		m_NowWaveStopPoint = m_NewWaveStopPoint ;
		m_NewWaveStopPoint = null ;
		m_NowWaveStopPointLookObj = m_NewWaveStopPointLookObj ;
		m_NewWaveStopPointLookObj = null ;
		m_NowWaveInDoor = m_NewWaveInDoor ;
		m_NewWaveInDoor = null ;
		m_NowWaveLeaveDoor = m_NewWaveLeaveDoor ;
		m_NewWaveLeaveDoor = null ;

		CSPlayerControllerScript.Instance.m_PlayerObject.transform.parent = m_NowFloor.transform ;
		m_NowFloor.transform.position = new Vector3(0.0f , 0.0f , 0.0f);
	               
		CSPlayerControllerScript.Instance.m_PlayerObject.transform.parent = null ;
		CSPlayerControllerScript.Instance.m_BeginGoToNextWave = true ;
	}
	public void ChangeWaveStep3()//The Player at the next wave. Let him look to zombie on the way
	{
		if(m_NowWaveInDoor != null)
		{
			m_NowWaveInDoor.SetActive(true);
		}
		CSPlayerControllerScript.Instance.TweenFPSCam_To_SomeTarget( m_NowWaveStopPointLookObj , ChangeWaveFinish );
	}
	/// <summary>
	/// Re-enables the camera with yaw and pitch taken from the player's current angles, so the view
	/// does not jump. A floor with no boss id shows the stage number and one with a boss shows a
	/// warning; both then call BeginSpawn.
	/// </summary>
	public void ChangeWaveFinish()
	{
		vp_FPCamera cam = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>();
          if(cam != null)
		{
			cam.enabled = true ;
			cam.Yaw = CSPlayerControllerScript.Instance.m_PlayerObject.transform.localEulerAngles.y ;
			cam.Pitch = CSPlayerControllerScript.Instance.m_FPCamera.transform.localEulerAngles.x ;
			cam.BaseYaw = CSPlayerControllerScript.Instance.m_PlayerObject.transform.localEulerAngles.y ;
		}
		CSFloorSystemScript FloorSystemScript = m_NowFloor.GetComponent<CSFloorSystemScript>();
		if(FloorSystemScript.GetBossID() == null || FloorSystemScript.GetBossID() == string.Empty)
		{ 
			CSGameUIManager.Instance.ShowStage( m_NowWaveNumber , FloorSystemScript.BeginSpawn );
		}
		else
		{
			CSGameUIManager.Instance.ShowWarning( FloorSystemScript.BeginSpawn );
		}
		CSPlayerControllerScript.Instance.SpawnInvisibleWall(true);
	}
	/// <summary>
	/// Runs when no further level data exists: the camera is levelled and disabled, and
	/// m_BeginGoToNextFloor is set on the player controller.
	/// </summary>
	public void ChangeFloor()
	{
		CSPlayerControllerScript.Instance.TweenFPSCam_X_AxisToZero();
		vp_FPCamera cam = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>();
        cam.enabled = false  ;
        CSPlayerControllerScript.Instance.m_BeginGoToNextFloor = true ;		
	}
	public void ChangeFloorFinishStep1()
	{
		
		CSGameManager.Instance.GetUI().ShowClear();
	}
	/// <summary>
	/// Destroys the current floor and the character root, which is the parent of the player object
	/// set in LoadingCharacterCallBack. It then fades out over 2 seconds into
	/// ChangeFloorFinishStep3.
	/// </summary>
	public void ChangeFloorFinishStep2()
	{
		CSGameManager.Instance.GetUI().ShowClear();
		Destroy(m_NowFloor);
		Destroy( CSGameManager.Instance.PlayerObj.transform.parent.gameObject );
		CSFadeSystemScript.Instance.FadeOut(ChangeFloorFinishStep3 , 2.0f);
	}
	public void ChangeFloorFinishStep3()
	{
	}

	public int GetNowWaveNumber()
	{
		return m_NowWaveNumber ;
	}
}
