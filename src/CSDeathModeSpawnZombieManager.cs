/*
 * Spawns the zombies of one Death-mode wave. The stage manager fills in wave and zombie stats
 * through SetWaveInformation and SetZombieInformation, then BeginSpawn starts one of three things:
 * a boss, a chain of initial zombies, or the timer. Every prefab load is asynchronous. Each
 * callback places the instance at a random spawn point of the current path and block, which the
 * stage manager numbers from one. Once the timer runs, Update tries one spawn per interval while
 * the quota lasts and the live list is under its cap. When the quota is spent and the list is
 * empty, it hands control back through ChangeToNextWaveStep1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSDeathModeSpawnZombieManager : MonoBehaviour
{
#region ScriptParameter
	//Spawn Zombie parameter
	public GameObject PlayerSpawnPoiint;
	/// <summary>
	/// Indexed by path number minus one; each entry's blocks are indexed by block number minus one.
	/// </summary>
	public UniSplineInformation [] m_UniSplineInformation;
	
	/// <summary>
	/// Gates all timed spawning and the end-of-wave check in Update; cleared again in
	/// CheckGameOver.
	/// </summary>
	private bool m_BeginSpawn = false;
	private float m_Timer = 0.0f;
	
	private string m_BossID;
	/// <summary>
	/// Zombies still to spawn this wave; spawn callbacks decrement it and DestroyZombie increments
	/// it.
	/// </summary>
	private int m_LevelZombieCount = 0;
	/// <summary>
	/// Cap on entries in m_ZombieArray before CheckZombie requests another timed spawn.
	/// </summary>
	public int m_ZombieCountLimit;
	private float m_ZombieSpawnInterval = 0.0f;
	/// <summary>
	/// Zombies loaded back to back by BeginSpawnZombieCallBack before the timer takes over.
	/// </summary>
	private int m_ZombieInitCount = 0;
	
	/// <summary>
	/// Live zombies and the boss; destroyed objects compare equal to null and are pruned by
	/// CheckZombie and CheckGameOver.
	/// </summary>
	private List<GameObject> m_ZombieArray = new List<GameObject>();
	/// <summary>
	/// Prefab IDs, picked uniformly at random for every zombie load.
	/// </summary>
	private ArrayList m_ZombieKind = new ArrayList();

	private List<Texture2D> m_FBFrientProfileList = new List<Texture2D>();
	/// <summary>
	/// Number of friends requested from CSGameManager, set to the wave's zombie quota.
	/// </summary>
	private int m_GetFBFrientProfileCount = 0;
	//Boss
	private GameObject m_BossZomebieObj;
	/// <summary>
	/// Lets CheckGameOver know it must hide the boss health bar.
	/// </summary>
	private bool m_IsBossZombieStage;

	//Zombie information
	private float m_ZombieHp;
	private float m_ZombieMoveSpeed;
	private float m_ZombieAttackSpeed;
	private float m_ZombieAttackDamage;
	private float m_ZombieDefense;
#endregion
#region GetSetFunction
public string GetBossID()
{
	return m_BossID;
}
public List<GameObject> GetZombieArray()
{
	return m_ZombieArray;
}

#endregion	
	/// <summary>
	/// Images arrive later through GetFriendProfileStep2, so zombies spawned before an image lands
	/// get no head graphic from it.
	/// </summary>
	public void GetFriendProfileStep1()
	{
			m_FBFrientProfileList.Clear();
		ArrayList _fbFriend =	CSGameManager.Instance.GetFBFriend(m_GetFBFrientProfileCount);
		if(_fbFriend.Count ==0) {return;}
		for(int i=0;i<_fbFriend.Count;i++)
		{
			if(_fbFriend[i] != null)
			{
				Facebook.instance.fetchProfileImageForUserId(_fbFriend[i].ToString(),GetFriendProfileStep2);
			}

		}
		
	}
	public void GetFriendProfileStep2(Texture2D _ProfileImage)
	{
			m_FBFrientProfileList.Add(_ProfileImage);
	
	}
	
	/// <summary>
	/// Each call overwrites the previous wave's values but leaves m_Timer as it was.
	/// </summary>
	public void SetWaveInformation(int _LevelZombieCount, int _ZombieCountLimit,float _ZombieSpawnInterval,int _ZombieInitCount)
	{
		m_LevelZombieCount 			= _LevelZombieCount;
		m_ZombieCountLimit 			= _ZombieCountLimit;
		m_ZombieSpawnInterval 		= _ZombieSpawnInterval;
		m_ZombieInitCount = _ZombieInitCount;
		m_GetFBFrientProfileCount  = _LevelZombieCount;
	}
	/// <summary>
	/// m_ZombieKind is appended to and never cleared here, so prefab IDs from earlier waves stay in
	/// the random pool.
	/// </summary>
	public void SetZombieInformation(float _ZombieHp,float _ZombieMoveSpeed,float _ZombieAttackSpeed,
									float _ZombieAttackDamage,float _ZombieDefense,ArrayList _ZombieKind,
									 string _BossID)
	{
		m_ZombieHp 				= _ZombieHp;
		m_ZombieMoveSpeed 		= _ZombieMoveSpeed;
		m_ZombieAttackSpeed 	= _ZombieAttackSpeed;
		m_ZombieAttackDamage 	= _ZombieAttackDamage;
		m_ZombieDefense			= _ZombieDefense;
		for(int i=0;i<_ZombieKind.Count;i++)
		{
			string dataID = _ZombieKind[i].ToString();
			if(dataID != null)
			{
				m_ZombieKind.Add(_ZombieKind[i]);
			}else
			{
				Debug.Log("no zombie, id:"+_ZombieKind[i]);
			}
		}
		m_BossID = _BossID;
	}
	
	private void SpawnBoss()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_BossID,"Zombie",true,SpawnBossCallBack);
	}
	private void SpawnBossCallBack(GameObject _Panel)
	{
		// Integer Random.Range excludes its upper bound, so one of the six IDs 300001 to 300006 is
		// passed.
		CSGameManager.Instance.EnableGameText(Random.Range(300001,300007).ToString());
		int iSpawnPoint = Random.Range(0,m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint.Length);
		GameObject _BossObj = _Panel;
		_BossObj.transform.position = m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint[iSpawnPoint].transform.position;
		_BossObj.transform.rotation = m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint[iSpawnPoint].transform.rotation;
		CSZombieBaseScript zombieScript = _BossObj.GetComponent<CSZombieBaseScript>();
		if(zombieScript != null)
		{
			zombieScript.SetZombieData(m_ZombieHp,m_ZombieAttackDamage,m_ZombieDefense,m_ZombieMoveSpeed,m_ZombieAttackSpeed);
		}
		
		CSGameUIManager.Instance.ShowBossHP(m_BossID);
		// The bar starts full; Update then refreshes it every frame from the boss's health.
		CSGameUIManager.Instance.SetBossHP(1);
		
		m_BossZomebieObj = _BossObj;
		m_IsBossZombieStage = true;
		
		m_ZombieArray.Add(_BossObj);
		
		// Clearing the ID stops BeginSpawn from loading the boss again. A boss wave skips the
		// initial chain and starts the timer directly.
		m_BossID = string.Empty;
		m_BeginSpawn = true;
	}

	/// <summary>
	/// Order of precedence: a pending boss, then a nonzero initial count, otherwise timed spawning
	/// straight away.
	/// </summary>
	public void BeginSpawn()
	{
		if(m_BossID != null  && m_BossID != string.Empty)
		{
			SpawnBoss();
		}
		else if (m_ZombieInitCount != 0)
		{
			BeginSpawnZombie();
		}
		else
		{
			m_BeginSpawn = true;
		}
	}
	private void BeginSpawnZombie()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_ZombieKind[Random.Range(0,m_ZombieKind.Count)].ToString(),"Zombie",true,BeginSpawnZombieCallBack);
	}
	private void BeginSpawnZombieCallBack(GameObject _Panel)
	{
					// Loads are serial: each callback requests the next one until the initial
					// count reaches zero. Each load costs one from both counters.
					m_ZombieInitCount--;
					// Float Random.Range includes its maximum, so Length minus 0.1 keeps the
					// floored index in range: with 4 points, 0 to 3.9 floors to 0 to 3.
					int iSpawnPoint = Mathf.FloorToInt(Random.Range(0,m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint.Length-0.1f));
					GameObject _ZombieObj = _Panel;
					_ZombieObj.transform.position = m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint[iSpawnPoint].transform.position;
					_ZombieObj.transform.rotation = m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint[iSpawnPoint].transform.rotation;
					m_ZombieArray.Add(_ZombieObj);
					
					CSZombieBaseScript zombieScript = _ZombieObj.GetComponent<CSZombieBaseScript>();
			if(zombieScript != null)
			{
				if(m_FBFrientProfileList.Count != 0)
				{
					Debug.Log("Set Zombie HeadGraph");
					zombieScript.SetZombieHeadGraph(m_FBFrientProfileList[Random.Range(0,m_FBFrientProfileList.Count)]);
				}
			
				zombieScript.SetZombieData(m_ZombieHp,m_ZombieAttackDamage,m_ZombieDefense,m_ZombieMoveSpeed,m_ZombieAttackSpeed);
				// Only this initial chain tags zombies as FIRST_SPAWN; boss and timed spawns set
				// no type here.
				zombieScript.SetZombieType(CSZombieBaseScript.ZOMBIE_TYPE.FIRST_SPAWN);
			}
					m_LevelZombieCount--;
					
					if(m_ZombieInitCount > 0)
					{
						BeginSpawnZombie();
					}else
					{
						// With the timer already at the interval, the first timed spawn fires
						// about one frame later.
						m_Timer = m_ZombieSpawnInterval;
						m_BeginSpawn = true;
					}
	}
#region GameLogin
	// Update is called once per frame
	void Update ()
	{
		if(m_BeginSpawn == true)
		{
			// At most one spawn request per interval; the timer resets whether or not a spawn
			// happened.
			if(m_Timer > m_ZombieSpawnInterval)
			{
				if(m_LevelZombieCount > 0)
				{
					int spawnPointCount = m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint.Length;
					// Skips blocks that have no spawn points, since the random index would have
					// nothing to pick from.
					if(spawnPointCount != 0)
					{
						CheckZombie();
					}
				}
				m_Timer = 0.0f;
			}
			// The end check runs only after a third of an interval, and only once the quota is
			// spent; loads that outlast an interval can take the count below zero.
			if(m_Timer > m_ZombieSpawnInterval/3.0f)
			{
				if(m_LevelZombieCount <= 0)
				{
					CheckGameOver();
				}
			}
			m_Timer += Time.deltaTime;
		}
		// Runs even when spawning is stopped, so the bar tracks the boss until the boss object is
		// destroyed.
		if(m_BossZomebieObj != null)
		{
			CSZombieBaseScript zombieScript = m_BossZomebieObj.GetComponent<CSZombieBaseScript>();
			if(zombieScript != null)
			{
				float hpRate = zombieScript.m_CurrentHealth/zombieScript.m_MaxHealth;
				if(CSGameUIManager.Instance)
				{
					CSGameUIManager.Instance.SetBossHP(hpRate);
				}
			}
		}
	}
	
	#endregion
#region DeathMode
#region spawn
	private void CheckZombie()
	{
		// Prunes destroyed entries before comparing against the cap. A requested zombie counts
		// toward the cap only once its load finishes.
		if(m_ZombieArray.Count != 0)
		{
			for(int i=0;i<m_ZombieArray.Count;i++)
			{
				if(m_ZombieArray[i] == null)
				{
					m_ZombieArray.RemoveAt(i);
				}
			}	
		}
		if( m_ZombieArray.Count < m_ZombieCountLimit)
		{
			SpawnZombie();
		}
	}
	private void SpawnZombie()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_ZombieKind[Random.Range(0,m_ZombieKind.Count)].ToString(),"Zombie",true,SpawnZombieStep2);
	}
	private void SpawnZombieStep2(GameObject _Panel)
	{
					// Integer Random.Range excludes Length, so the index stays valid here without
					// the offset used in the initial chain.
					int iSpawnPoint = Random.Range(0,m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint.Length);
					GameObject _ZombieObj = _Panel;
					_ZombieObj.transform.position = m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint[iSpawnPoint].transform.position;
					_ZombieObj.transform.rotation = m_UniSplineInformation[CSDeathModeStageManger.Instance.GetNowPath()-1].m_BlockInformation[CSDeathModeStageManger.Instance.GetNowBlock()-1].m_ZombieSpawnPoint[iSpawnPoint].transform.rotation;
					CSZombieBaseScript zombieScript = _ZombieObj.GetComponent<CSZombieBaseScript>();
			if(zombieScript != null)
			{
				zombieScript.SetZombieData(m_ZombieHp,m_ZombieAttackDamage,m_ZombieDefense,m_ZombieMoveSpeed,m_ZombieAttackSpeed);
			}
			m_ZombieArray.Add(_ZombieObj);
					m_LevelZombieCount--;			
	}
#endregion
#region spawn
	/// <summary>
	/// A call that finds entries only prunes them; the wave ends on a later call that finds the
	/// list already empty.
	/// </summary>
	private void CheckGameOver()
	{
		if(m_ZombieArray.Count != 0)
		{
			for(int i=0;i<m_ZombieArray.Count;i++)
			{
				if(m_ZombieArray[i] == null)
				{
					m_ZombieArray.RemoveAt(i);
				}
			}
		}
		else
		{
			if(m_IsBossZombieStage)
			{
				m_IsBossZombieStage = false;
				CSGameUIManager.Instance.HideBossHP();
			}
			
			m_Timer = 0;
			// Spawning is stopped before the stage manager starts the between-wave sequence.
			m_BeginSpawn = false;
			CSDeathModeStageManger.Instance.ChangeToNextWaveStep1();
			m_LevelZombieCount = 3;
			// The timer stays at the interval into the next wave, so the next wave's first timed
			// spawn fires about one frame after spawning restarts.
			m_Timer = m_ZombieSpawnInterval;
			m_ZombieArray.Clear();
		}
	}
	/// <summary>
	/// Destroys the matching entry and adds one back to the quota, so that zombie counts as not yet
	/// spawned.
	/// </summary>
	public void DestroyZombie(GameObject _Zombie)
	{
		if(m_ZombieArray.Count != 0)
		{
			for(int i=0;i<m_ZombieArray.Count;i++)
			{
				if(m_ZombieArray[i] == _Zombie)
				{
					Destroy(m_ZombieArray[i].gameObject);
					m_ZombieArray.RemoveAt(i);
					m_LevelZombieCount++;
				}
			}
		}
	}
#endregion
#endregion
#region other Class

/// <summary>
/// Per-path data: the spline the player follows and its ordered blocks.
/// </summary>
[System.Serializable]
public class UniSplineInformation 
{
	public UniSplineComponent m_UniSpline;
	public BlockInformation[] m_BlockInformation;
}
[System.Serializable]
public class BlockInformation 
{
	
	/// <summary>
	/// Candidate spawn positions and rotations for zombies in this block.
	/// </summary>
	public GameObject [] m_ZombieSpawnPoint;
	/// <summary>
	/// Camera target the player is turned toward on arriving at the block.
	/// </summary>
	public GameObject InitLookPoint;
	/// <summary>
	/// Compared by CheckPlayerTouchtopPointIsRight to confirm the player reached the right stop.
	/// </summary>
	public GameObject m_StopPoint;
}
#endregion
}
