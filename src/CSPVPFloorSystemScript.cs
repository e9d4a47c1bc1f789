/*
 * Runs zombie waves for one floor of the PvP stage. CSPvPStageManager feeds it a wave setup
 * through SetWaveInformation and a roster through SetZombieInformation, then BeginSpawn starts it.
 * First an opening batch of m_ZombieInitCount zombies is loaded one after another, each load
 * started from the previous one's callback; then m_BeginSpawn lets Update start one more per
 * interval while below the limit. Each spawn consumes the front entry of m_ZombieKind for its
 * prefab name and stats. When the budget is spent and the list is found empty, CheckGameOver asks
 * the stage manager to change floor and stops the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSPVPFloorSystemScript : MonoBehaviour
{
    /// <summary>
    /// Per-path setup; the stage manager reads entry 0 for the spline, player start, spawn points
    /// and stop point.
    /// </summary>
    [System.Serializable]
    public class UniSplineInformation
    {
        public UniSplineComponent m_UniSpline;
        public GameObject m_PlayerAtStartPoint;
        public GameObject[] m_ZombieSpawnPoint;
        public StopPointInformation m_StopPointInformation;
    }
    [System.Serializable]
    public class StopPointInformation
    {
        public GameObject StopPoint;
        public GameObject StopPointLookObj;
    }

    /// <summary>
    /// Gates Update; set once the opening batch is placed or when there is none, and cleared when
    /// the floor is done.
    /// </summary>
    private bool m_BeginSpawn = false;
    private List<GameObject> m_ZombieArray = new List<GameObject>();
    /// <summary>
    /// Holds GameObjects, read back with an as cast.
    /// </summary>
    private ArrayList m_SpawnPointData = new ArrayList();
    /// <summary>
    /// Roster consumed from the front, one entry per spawn; entries are shared ZombieData
    /// references, but removals here leave the caller's list untouched.
    /// </summary>
    private List<ZombieData> m_ZombieKind = new List<ZombieData>();
    private float m_Timer = 0.0f;
    public UniSplineInformation[] m_UniSplineInformation;


    private int m_LevelZombieCount;
    private int m_ZombieCountLimit;
    private float m_ZombieSpawnInterval;
    private int m_ZombieInitCount;
    private UniSplineComponent m_UniSpline;

    public List<GameObject> GetZombieArray()
    {
        // Returns the live list, so changes made by callers alter this floor's tracking.
        return m_ZombieArray;
    }

    public void SetWaveInformation(int _LevelZombieCount, int _ZombieCountLimit, float _ZombieSpawnInterval, int _ZombieInitCount, GameObject[] _ZombieSpawnPoint, UniSplineComponent _UniSpline)
    {
        m_LevelZombieCount = _LevelZombieCount;
        m_ZombieCountLimit = _ZombieCountLimit;
        m_ZombieSpawnInterval = _ZombieSpawnInterval;
        m_ZombieInitCount = _ZombieInitCount;   
        m_UniSpline = _UniSpline;
        // Points are appended; calling again keeps the earlier ones.
        for(int i =0;i<_ZombieSpawnPoint.Length;i++)
        {
            m_SpawnPointData.Add(_ZombieSpawnPoint[i]);
        }
        
    }
    public void SetZombieInformation(List<ZombieData> _Zombies)
    {
        if (_Zombies.Count != 0)
        {
            for (int i = 0; i < _Zombies.Count; i++)
            {
                m_ZombieKind.Add(_Zombies[i]);
            }
        }
    }
    public void BeginSpawn()
    {
        int spawnPointCount = m_SpawnPointData.Count;
        if (spawnPointCount != 0)
        {
            // With an opening batch the loop starts only after the last batch zombie is placed;
            // with none it starts at once. Without spawn points nothing starts.
            if (m_ZombieInitCount != 0)
            {
               BeginSpawnZombie();
            }
            else
            {
                m_BeginSpawn = true;
            }
        }
    }

    private void BeginSpawnZombie()
    {
        // One load is in flight at a time; the roster head is read here but removed in the
        // callback, so both refer to the same entry.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_ZombieKind[0].m_ZomebieKind,"Zombie", true, BeginSpawnZombieStep2, null);
    }
    private void BeginSpawnZombieStep2(GameObject _Panel)
    {
        m_ZombieInitCount--;
        // Float Random.Range includes its upper bound, so Count - 0.1 keeps the floored value
        // below Count: with 3 points the draw lies in 0 to 2.9 and the index in 0 to 2.
        int RandomInt = Mathf.FloorToInt(Random.Range(0, m_SpawnPointData.Count - 0.1f));
        GameObject spawnPoint = m_SpawnPointData[RandomInt] as GameObject;

        GameObject zombie = _Panel;
        zombie.transform.position = spawnPoint.transform.position;
        zombie.transform.rotation = spawnPoint.transform.rotation;
        // Batch zombies are tracked and counted against the budget like later spawns.
        m_ZombieArray.Add(zombie);
        CSZombieBaseScript zombieScript = zombie.GetComponent<CSZombieBaseScript>();
        if (zombieScript != null)
        {
            zombieScript.SetZombieData(m_ZombieKind[0].m_ZombieHp, m_ZombieKind[0].m_ZombieAttackDamage, m_ZombieKind[0].m_ZombieDefense, m_ZombieKind[0].m_ZombieMoveSpeed, m_ZombieKind[0].m_ZombieAttackSpeed);
        }
        m_LevelZombieCount--;
        // Removing the head after use makes the next load read the next roster entry.
        m_ZombieKind.RemoveAt(0);
        if (m_ZombieInitCount > 0)
        {
            BeginSpawnZombie();
        }
        else
        {
            m_BeginSpawn = true;
        }
    }

    void Update()
    {
        if (m_BeginSpawn)
        {
            // Checked on the first frame the timer strictly exceeds the interval; the timer
            // restarts at 0 whether or not a zombie was started.
            if (m_Timer > m_ZombieSpawnInterval)
            {
                if (m_LevelZombieCount > 0)
                {
                    int spawnPointCount = m_SpawnPointData.Count;
                    if (spawnPointCount != 0)
                    {
                        CheckZombie();
                    }
                }
                m_Timer = 0.0f;
            }

            if (m_Timer > m_ZombieSpawnInterval / 3.0f && m_LevelZombieCount == 0)
            {
                CheckGameOver();
            }
            m_Timer += Time.deltaTime;
        }
    }

    private void CheckZombie()
    {
        //先把gameobject為null的刪掉再做判斷數量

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

        // A zombie joins the list only when its load completes, so loads still pending are not
        // counted against the limit.
        if (m_ZombieArray.Count < m_ZombieCountLimit)
        {
            SpawnZombie();
        }
    }

    /// <summary>
    /// The roster entry and the level count are taken when the load is requested, so loads still
    /// pending when the next interval comes take the entries after it.
    /// </summary>
    private void SpawnZombie()
    {
        ZombieData data = m_ZombieKind[0];
        m_ZombieKind.RemoveAt(0);
        m_LevelZombieCount--;
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync(data.m_ZomebieKind,"Zombie", true, (_Panel) => SpawnZombieStep2(_Panel, data), null);
    }

    private void SpawnZombieStep2(GameObject _Panel, ZombieData _Data)
    {
        // Same index rule as the opening batch: the float draw is floored below Count.
        int RandomInt = Mathf.FloorToInt(Random.Range(0, m_SpawnPointData.Count - 0.1f));
        GameObject spawnPoint = m_SpawnPointData[RandomInt] as GameObject;

        GameObject zombie = _Panel;
        zombie.transform.position = spawnPoint.transform.position;
        zombie.transform.rotation = spawnPoint.transform.rotation;

        CSZombieBaseScript zombieScript = zombie.GetComponent<CSZombieBaseScript>();
        if (zombieScript != null)
        {
            // Stats come from the roster entry captured when the load was requested.
            zombieScript.SetZombieData(_Data.m_ZombieHp, _Data.m_ZombieAttackDamage, _Data.m_ZombieDefense, _Data.m_ZombieMoveSpeed, _Data.m_ZombieAttackSpeed);
        }
        m_ZombieArray.Add(zombie);
    }

    private void CheckGameOver()
    {
        // Pruning and the empty check happen on separate calls: the call that removes the last
        // null entry does nothing else, and a later qualifying frame sees the empty list.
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
        else
        {
            // Hands control to the stage manager; clearing the flag stops Update from requesting
            // the change again.
            CSPvPStageManager.Instance.ChangeFloor();
            m_BeginSpawn = false;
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
                    Destroy(m_ZombieArray[i].gameObject);
                    m_ZombieArray.RemoveAt(i);
                    // The count goes back up, so the budget allows a later spawn in its place.
                    m_LevelZombieCount++;
                }
            }
        }
    }
}
