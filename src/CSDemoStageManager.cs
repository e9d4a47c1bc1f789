/*
 * Runs a single test stage. On start it spawns the player's role model, puts it in "Test" mode
 * with a shield and lines the first-person camera up with it. Each frame a timer paces zombie
 * spawning. When the timer passes m_ZombieSpawnInterval, CheckZombie prunes destroyed entries from
 * m_ZombieArray and, while fewer than m_ZombieCountLimit remain and m_LevelZombieCount is above
 * zero, SpawnZombie adds one zombie at a random spawn point. m_LevelZombieCount is the shared
 * budget of zombies still to spawn: spawning lowers it and DestroyZombie raises it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSDemoStageManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened manager.
    /// </summary>
    protected static CSDemoStageManager s_Instance = null;

    /// <summary>
    /// Zombies still to be spawned; SpawnZombie lowers it by one, DestroyZombie raises it by one,
    /// and at zero Update stops spawning.
    /// </summary>
    public int m_LevelZombieCount;
    public int m_ZombieCountLimit;
    public float m_ZombieSpawnInterval;
    public int m_ZombieInitCount;
    public string[] m_ZombieKind;

    /// <summary>
    /// Spawn points picked at random; an empty array stops spawning, while a null slot makes that
    /// attempt return without a zombie.
    /// </summary>
    public GameObject[] m_SpawnPointData;    
    float m_Timer = 0.0f;

    /// <summary>
    /// Zombies spawned by this manager; destroyed ones compare equal to null through Unity's
    /// equality, which is what the pruning loops test.
    /// </summary>
    List<GameObject> m_ZombieArray = new List<GameObject>();
    
    public static CSDemoStageManager Instance
    {
        get
        {
            // AddComponent runs Awake on the new component at once, which assigns s_Instance, so
            // the getter returns the new manager.
            if (s_Instance == null)
            {
                GameObject obj = new GameObject("CSDemoStageManager");
                obj.AddComponent<CSDemoStageManager>();
                Debug.Log("add GameObject");                
            }
            return s_Instance;
        }
    }

    void Awake()
    {
        s_Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        string role = CSPlayerData.Instance.Role;
        CSRole roleData = CSRoleManager.Instance.GetDataByID(role);
        GameObject player = CSDataCenterScript.Instance.LoadAndInstantiatePrefab(roleData.m_ModelName, "character");
        // Turns the model 180 degrees around Y.
        player.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
        CSPlayerControllerScript playerScript = player.GetComponent<CSPlayerControllerScript>();
        playerScript.m_NowPlayMode = "Test";
        playerScript.Shield(true, 50000000.0f);
        vp_FPCamera fpCamera = CSPlayerControllerScript.Instance.m_PlayerObject.transform.GetComponentInChildren<vp_FPCamera>();
        if (fpCamera != null)
        {
            fpCamera.enabled = true;
            // Yaw and BaseYaw take the player body's Y rotation and Pitch the camera's X rotation,
            // so the enabled camera starts from the orientation already in place.
            fpCamera.Yaw = CSPlayerControllerScript.Instance.m_PlayerObject.transform.localEulerAngles.y;
            fpCamera.Pitch = CSPlayerControllerScript.Instance.m_FPCamera.transform.localEulerAngles.x;
            fpCamera.BaseYaw = CSPlayerControllerScript.Instance.m_PlayerObject.transform.localEulerAngles.y;
        }

        CSGameUIManager.Instance.ShowStage(1, null);

        CSPlayerControllerScript.Instance.SpawnInvisibleWall(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Strictly greater: with an interval of 0.5 and 0.2-second frames the timer reads 0, 0.2,
        // 0.4, 0.6, so spawning is checked on the fourth frame, and the timer restarts at 0
        // whether or not a zombie came.
        if (m_Timer > m_ZombieSpawnInterval)
        {
            if (m_LevelZombieCount > 0)
            {
                if (m_SpawnPointData.Length != 0)
                {
                    CheckZombie();
                }
            }
            m_Timer = 0.0f;
        }

        // Once the budget is used up, CheckGameOver runs on every frame whose timer exceeds a
        // third of the interval; here it only prunes the list.
        if (m_Timer > m_ZombieSpawnInterval/3.0f && m_LevelZombieCount == 0)
        {
            CheckGameOver();
        }
        m_Timer += Time.deltaTime;
    }

    void CheckZombie()
    {
        //先把gameobject為null的刪掉再做判斷數量

        if (m_ZombieArray.Count != 0)
        {
            // Entries equal to null are removed in place.
            for (int i = 0; i < m_ZombieArray.Count; i++)
            {
                if (m_ZombieArray[i] == null)
                {
                    m_ZombieArray.RemoveAt(i);
                }
            }
        }

        // At most one zombie is added per interval, and only while the pruned list is below the
        // limit.
        if (m_ZombieArray.Count < m_ZombieCountLimit)
        {
            SpawnZombie();
        }
    }

    void SpawnZombie()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length - 1.
        int spawnPointIndex = Random.Range(0, m_SpawnPointData.Length);
        GameObject spawnPoint = m_SpawnPointData[spawnPointIndex];
        // Returns before the budget is lowered, so a null point spends no zombie.
        if (spawnPoint == null)
        {
            m_Timer = m_ZombieSpawnInterval;            
            return;
        }


        int zombieKindIndex = Random.Range(0, m_ZombieKind.Length);
        // The kind is drawn at random from m_ZombieKind; the loader returns the instance directly,
        // which then copies the spawn point's position and rotation.
        GameObject zombie = CSDataCenterScript.Instance.LoadAndInstantiatePrefab(m_ZombieKind[zombieKindIndex], "Zombie");
        zombie.transform.position = spawnPoint.transform.position;
        zombie.transform.rotation = spawnPoint.transform.rotation;

        CSZombieBaseScript zombieScript = zombie.GetComponent<CSZombieBaseScript>();
        if(zombieScript != null)
        {
            // Zombies without CSZombieBaseScript are still tracked and counted, only without type
            // or stats being set.
            zombieScript.SetZombieType(CSZombieBaseScript.ZOMBIE_TYPE.FIRST_SPAWN);
            zombieScript.SetZombieData(1.0f, 1.0f, 1.0f, 1.0f, 1.0f);
        }
        m_ZombieArray.Add(zombie);
        m_LevelZombieCount--;            
    }

    void CheckGameOver()
    {
        if (m_ZombieArray.Count != 0)
        {
            for (int i = 0; i < m_ZombieArray.Count; i++)
            {
                if (m_ZombieArray[i] == null)
                {
                    m_ZombieArray.RemoveAt(i);
                }                
            }
        }
    }

    public void DestroyZombie(GameObject _Zombie)
    {
        if (m_ZombieArray.Count != 0)
        {
            for (int i = 0; i < m_ZombieArray.Count; i++)
            {
                if (m_ZombieArray[i] == _Zombie)
                {                   
                    // A matched zombie is destroyed, dropped from the list and handed back to the
                    // budget, so a later interval may spawn a replacement.
                    Destroy(m_ZombieArray[i].gameObject);
                    m_ZombieArray.RemoveAt(i);
                    m_LevelZombieCount++;
                }
            }
        }
    }
}

public static class CSDemoStageManagerEditorExtension
{
    public static void CreateZombieSpownPoint()
    {
        // Only creates and names the cube; it is not added to any manager's spawn points.
        GameObject t_spownPoint = GameObject.CreatePrimitive(PrimitiveType.Cube);
        t_spownPoint.transform.name = "ZombieSpawnPoint";        
    }    
}
