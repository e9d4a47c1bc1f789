/*
 * Drives a PvP stage from a server reply to a running wave. Start registers this object for socket
 * messages and requests the enemy's zombies; the reply is turned into ZombieData entries. The
 * floor prefab and then the player's model are loaded asynchronously, each from the previous
 * callback. LoadingPlayerCallBack wires the floor's first spline entry into the wave system, the
 * game manager and the player's spline iterators. ChangeWaveStep3 and ChangeWaveFinish turn the
 * camera and hand BeginSpawn to the stage display; ChangeFloor is called by the floor script once
 * it is cleared, and the ChangeFloorFinish steps fade, show the clear screen, destroy floor and
 * player, and fade back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stats and prefab name for one zombie, filled from one entry of the server reply.
/// </summary>
public class ZombieData
{
    public float m_ZombieHp;
    public float m_ZombieMoveSpeed;
    public float m_ZombieAttackSpeed;
    public float m_ZombieAttackDamage;
    public float m_ZombieDefense;
    /// <summary>
    /// First underscore-separated part of the server's zombieId, used as the prefab name to load.
    /// </summary>
    public string m_ZomebieKind;
}

public class CSPvPStageManager : MonoBehaviour
{
    protected static CSPvPStageManager s_Instance = null;
    /// <summary>
    /// Cleared and refilled on each reply; the floor script copies the references into its own
    /// list, and LoadingPlayerCallBack reads entry 0.
    /// </summary>
    public List<ZombieData> m_ZombieData = new List<ZombieData>();
    /// <summary>
    /// Root of the loaded floor; set in LoadingSceneCallBack and needed by AddObjToNowFloor,
    /// ChangeWaveFinish and ChangeFloorFinishStep2.
    /// </summary>
    private GameObject m_NowFloor = null;
    private GameObject m_NowWaveStopPoint = null;
    private GameObject m_NowWaveStopPointLookObj = null;
    public static CSPvPStageManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject obj = new GameObject("CSPvPStageManager");
                obj.AddComponent<CSPvPStageManager>();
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
        // Clearing here lets the getter create a fresh manager after this one is destroyed.
        s_Instance = null;
    }

    public void AddObjToNowFloor(GameObject _Obj)
    {
        // Parenting to the floor means the object is destroyed with it in ChangeFloorFinishStep2.
        _Obj.transform.parent = m_NowFloor.transform;
    }

    public GameObject GetNowFloorObj()
    {
        return m_NowFloor;
    }

    /*-------------------------------------------------------------
    檢查玩家有沒有撞到下一個波次的stop point
    傳出來的bool值回去原本scriptable Object呼叫這支的地方
    --------------------------------------------------------------*/
    public bool CheckPlayerTouchtopPointIsRight(GameObject _StopPoint)
    {
        
        // Reference comparison; until LoadingPlayerCallBack sets the stop point, any non-null
        // object returns false.
        if (m_NowWaveStopPoint == _StopPoint)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Registers this object as a receiver before the request goes out.
        CSSocketClientManager.Instance.AddMessageReceiver(gameObject);        
        GetFriendZombieData();
    }

    void GetFriendZombieData()
    {
        Hashtable requestData = new Hashtable();        
        // Fixed enemy id, sent as the only request field.
        requestData.Add("enemyid", "00000000-0000-0000-0000-000000000001");
        CSSocketClientManager.Instance.SendSocketToServer("getEnemyZombiesDataC2S", requestData);
    }

    void getEnemyZombiesDataS2C(Hashtable parameter)
    {
        m_ZombieData.Clear();
        // result must be present and numeric; 0 is the only value handled as success.
        int returnValue = int.Parse(parameter["result"].ToString());
        Debug.Log("result = " + returnValue);
        if (returnValue == 0)
        {
            Debug.Log("Get Friend ZombieData Success");
            ArrayList zombieDataList = parameter["zombieslist"] as ArrayList;
            foreach (Hashtable zombieData_Hashtable in zombieDataList)
            {
                ZombieData tmpZombieData = new ZombieData();
                tmpZombieData.m_ZombieHp = float.Parse(zombieData_Hashtable["health"].ToString());
                tmpZombieData.m_ZombieMoveSpeed = float.Parse(zombieData_Hashtable["move_speed"].ToString());
                tmpZombieData.m_ZombieAttackDamage = float.Parse(zombieData_Hashtable["attack"].ToString());
                tmpZombieData.m_ZombieAttackSpeed = float.Parse(zombieData_Hashtable["attack_speed"].ToString());
                tmpZombieData.m_ZombieDefense = float.Parse(zombieData_Hashtable["defend"].ToString());
                // RemoveEmptyEntries drops empty pieces, so a leading underscore is skipped:
                // "_Kind_2" and "Kind_2" both yield "Kind".
                string[] deconstructString = zombieData_Hashtable["zombieId"].ToString().Split(new string[] {"_" }, System.StringSplitOptions.RemoveEmptyEntries);                
                tmpZombieData.m_ZomebieKind = deconstructString[0];
                m_ZombieData.Add(tmpZombieData);
            }

            // The floor prefab loads only after a successful reply.
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("ZFC_scene01_P","ScenePvP", true, LoadingSceneCallBack, null);
        }
        else
        {
            Debug.Log("Get Friend ZombieData Error");
        }
    }

    void LoadingSceneCallBack(GameObject  _Panel)
    {
        // Stored first because LoadingPlayerCallBack reads the floor from here.
        m_NowFloor = _Panel;
        
        string role = CSPlayerData.Instance.Role;
        CSRole roleData = CSRoleManager.Instance.GetDataByID(role);

        CSLoadingGameObject.LoadPrefabAndInstanceByAsync(roleData.m_ModelName,"character", true, LoadingPlayerCallBack, null);
    }

    void LoadingPlayerCallBack(GameObject _Panel)
    {
        GameObject nowFloor = m_NowFloor;
        GameObject player = _Panel;       
        // PlayerObj is the player's first child; ChangeFloorFinishStep2 destroys its parent, the
        // whole player.
        CSGameManager.Instance.PlayerObj = player.transform.GetChild(0).gameObject;
        CSPlayerControllerScript playerScript = player.GetComponent<CSPlayerControllerScript>();
        CSPVPFloorSystemScript floorScript = nowFloor.GetComponent<CSPVPFloorSystemScript>();
        playerScript.m_NowPlayMode = "PvP";

        // Only the first spline entry is used.
        int uniSplineNumber = 0;
        GameObject playerAtStartPoint = floorScript.m_UniSplineInformation[uniSplineNumber].m_PlayerAtStartPoint;
        m_NowWaveStopPoint = floorScript.m_UniSplineInformation[uniSplineNumber].m_StopPointInformation.StopPoint;
        m_NowWaveStopPointLookObj = floorScript.m_UniSplineInformation[uniSplineNumber].m_StopPointInformation.StopPointLookObj;

        /*波次相關資訊*/
        floorScript.SetWaveInformation(this.m_ZombieData.Count - 1/*總召喚殭屍數量*/, 15/*一次限制的召喚怪數量*/, 0.5f/*召喚間格*/, 5/*初始召喚數量*/, floorScript.m_UniSplineInformation[uniSplineNumber].m_ZombieSpawnPoint, floorScript.m_UniSplineInformation[uniSplineNumber].m_UniSpline);
        // m_ZombieData needs at least one entry, since entry 0 is read below. With 20 entries the
        // wave budget set above is 19, with at most 15 alive, a 0.5-second interval and an opening
        // batch of 5.
        floorScript.SetZombieInformation(m_ZombieData);
        CSLevel missionData = new CSLevel();
        // The first entry's stats also go to the game manager as the wave's additions, together
        // with the same spawn points.
        missionData.m_Addition_ATK = m_ZombieData[0].m_ZombieAttackDamage;
        missionData.m_Addition_DEF = m_ZombieData[0].m_ZombieDefense;
        missionData.m_Addition_HP = m_ZombieData[0].m_ZombieHp;
        missionData.m_Addition_Move = m_ZombieData[0].m_ZombieMoveSpeed;
        missionData.m_Addition_Speed = m_ZombieData[0].m_ZombieAttackSpeed;

        CSGameManager.Instance.SetWaveZombieData(missionData, floorScript.m_UniSplineInformation[uniSplineNumber].m_ZombieSpawnPoint);

        /*位置相關*/
        Vector3 startPos = playerAtStartPoint.transform.position;
        // Lifts the player 0.1 above the start point.
        startPos.y += 0.1f;
        player.transform.position = startPos;

        /*HOTween相關動設定(ContronPoint)*/
        playerScript.m_spline = floorScript.m_UniSplineInformation[uniSplineNumber].m_UniSpline;
        // Two iterators over the same spline, each given the spline's transform.
        playerScript.m_iter = playerScript.m_spline.Spline.GetIterator();
        playerScript.m_iter.SetTransform(playerScript.m_spline.transform);

        playerScript.m_Targetiter = playerScript.m_spline.Spline.GetIterator();
        playerScript.m_Targetiter.SetTransform(playerScript.m_spline.transform);


        // The camera is disabled 0.1 seconds later in StartStep2, while m_BeginGoToNextWave is set
        // right away.
        Invoke("StartStep2", 0.1f);


        CSPlayerControllerScript.Instance.m_BeginGoToNextWave = true;
    }

    void StartStep2()
    {
        vp_FPCamera fpCamera = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>();
        if (fpCamera != null)
        {
            fpCamera.enabled = false;
        }
    }

    public void ChangeWaveStep3()
    {
        // Turns the camera toward the stop point's look object, passing ChangeWaveFinish as the
        // callback.
        CSPlayerControllerScript.Instance.TweenFPSCam_To_SomeTarget(m_NowWaveStopPointLookObj, ChangeWaveFinish);
    }

    public void ChangeWaveFinish()
    {
        vp_FPCamera fpCamera = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>();
        if (fpCamera != null)
        {
            fpCamera.enabled = true;
            // Yaw and BaseYaw from the player body, Pitch from the camera, so the re-enabled
            // camera starts at the current view.
            fpCamera.Yaw = CSPlayerControllerScript.Instance.m_PlayerObject.transform.localEulerAngles.y;
            fpCamera.Pitch = CSPlayerControllerScript.Instance.m_FPCamera.transform.localEulerAngles.x;
            fpCamera.BaseYaw = CSPlayerControllerScript.Instance.m_PlayerObject.transform.localEulerAngles.y;
        }

        CSPVPFloorSystemScript nowFloor = m_NowFloor.GetComponent<CSPVPFloorSystemScript>();
        // BeginSpawn is handed to the stage display as its callback, so spawning is started from
        // there, not here.
        CSGameUIManager.Instance.ShowStage(1, nowFloor.BeginSpawn);
    }

    public void ChangeFloor()
    {
        CSPlayerControllerScript.Instance.TweenFPSCam_X_AxisToZero();
        vp_FPCamera fpCamera = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>();
        // The camera stays off while m_BeginGoToNextFloor is set; ChangeWaveFinish is the step
        // that enables it again.
        fpCamera.enabled = false;

        CSPlayerControllerScript.Instance.m_BeginGoToNextFloor = true;
    }


    public void ChangeFloorFinishStep1()
    {        
        // Fades in over 1 second, then continues in ChangeFloorFinishStep2.
        CSFadeSystemScript.Instance.FadeIn(ChangeFloorFinishStep2, 1.0f);        
    }    

    public void ChangeFloorFinishStep2()
    {
        CSGameManager.Instance.GetUI().ShowClear();
        // Destroying the floor also destroys everything parented to it through AddObjToNowFloor.
        Destroy(m_NowFloor);
        Destroy(CSGameManager.Instance.PlayerObj.transform.parent.gameObject);

        // Fades out over 2 seconds, ending in the empty ChangeFloorFinishStep3.
        CSFadeSystemScript.Instance.FadeOut(ChangeFloorFinishStep3, 2.0f);
    }

    /*TweenCompleteCallBack*/
    public void ChangeFloorFinishStep3()
    {
    }
}
