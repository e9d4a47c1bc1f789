/*
 * Runs zombie spawning for a tutorial floor. A caller sets wave and stat values through
 * SetWaveInformation and SetZombieInformation, then calls BeginSpawn. BeginSpawn either loads the
 * boss first or loads an initial burst of zombies one after another. Each asynchronous load ends
 * in a Step2 callback that places the zombie at a random spawn point. After that, Update loads one
 * more zombie per interval while the level count lasts and the live list is under the limit. It
 * checks for the end of the wave once the count runs out, and shows the boss's health on the UI.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CSTutorialFloorSystemScript : MonoBehaviour
{

	/// <summary>
	/// Per-path data set in the inspector. The stage manager reads entry 0 for the player's start
	/// point, look target and spline.
	/// </summary>
	[Serializable]
	public class UniSplineInformation
	{
		public UniSplineComponent m_UniSpline;
	 	public GameObject         m_CorrespondenceDoorPoint;
	    public GameObject         m_StartDoorPointDummy;
	    public GameObject         m_PlayerAtStartPointLookObj;
	};

	private bool m_BeginSpawn = false;
	private int  m_Zombie_priority = 0;
	private float m_Timer = 0f;
	public UniSplineInformation[] m_UniSplineInformation;

	private List<GameObject> m_ZombieArray = new List<GameObject>();
	private ArrayList mSpawnPointData      = new ArrayList();
	private ArrayList m_ZombieKind         = new ArrayList();

	/// <summary>
	/// A null or empty ID means no boss. SpawnBossStep2 empties it after the boss appears, so
	/// BeginSpawn does not load it again.
	/// </summary>
	private string m_BossID = null;

	/// <summary>
	/// Zombies still to spawn in the wave. Each spawn subtracts one and DestroyZombie adds one
	/// back. At zero or below, Update starts checking for the end of the wave.
	/// </summary>
	private int   m_LevelZombieCount    = 0;
	private int   m_ZombieCountLimit    = 0;
	private float m_ZombieSpawnInterval = 0;
	private int   m_ZombieInitCount     = 0;

	private UniSplineComponent m_UniSpline = null;

	private float m_ZombieHp = 0;
	private float m_ZombieMoveSpeed = 0;
	private float m_ZombieAttackSpeed = 0;
	private float m_ZombieAttackDamage = 0;
	private float m_ZombieDefense = 0;

	private bool  m_IsBossStage        = false;
	private bool  m_IsSpawnFBZombie    = false;
	private int   m_GetFBFrientProfileCount = 0;
	
	private GameObject m_BossZomebieObj = null;

	private List<Texture2D> m_FBFrientProfileList = new List<Texture2D>();

	public string GetBossID()
	{
		return m_BossID;
	}

	public List<GameObject> GetZombieArray()
	{
		return m_ZombieArray;
	}

	/// <summary>
	/// Starts one asynchronous picture fetch per non-null friend entry, and GetFriendProfileStep2
	/// keeps each non-null result. Nothing waits for these fetches, so only pictures that have
	/// already arrived can be used when the burst spawns.
	/// </summary>
	public void GetFriendProfileStep1()
	{
		Debug.Log(" GetFriendProfileStep1()");
		ArrayList friendsList = CSGameManager.Instance.GetFBFriend(m_GetFBFrientProfileCount);

		Debug.Log("This Player Have " + friendsList.Count + " Friend");

		if(friendsList.Count == 0) return;

		for(int i = 0; i < friendsList.Count ; i++)
		{
			if(friendsList[i] != null)
			{
				Facebook.instance.fetchProfileImageForUserId(friendsList[i].ToString() , GetFriendProfileStep2);
			}
		}

		Debug.Log("GetFriendProfileStep1 Over");
	}

	public void GetFriendProfileStep2(Texture2D _ProfileImage)
	{
		if(_ProfileImage == null)
		{
			Debug.Log("Get FBFriend Profile Field");
			return;
		}
		else
		{
			Debug.Log("Get FBFriend Profile Success");
			m_FBFrientProfileList.Add(_ProfileImage);
		}
	}


	public void SetWaveInformation(int _LevelZombieCount , int _ZombieCountLimit ,
	                               float _ZombieSpawnInterval , int _ZombieInitCount ,GameObject[] _ZombieSpawnPoint , UniSplineComponent _UniSpline)
	{
		m_LevelZombieCount     = _LevelZombieCount;
		m_ZombieCountLimit     = _ZombieCountLimit;
		m_ZombieSpawnInterval  = _ZombieSpawnInterval;
		m_ZombieInitCount      = _ZombieInitCount;
		m_UniSpline = _UniSpline;

		for(int i = 0 ; i < _ZombieSpawnPoint.Length; i++)
		{
			// Points are appended, so a second call adds to the earlier spawn points instead of
			// replacing them.
			mSpawnPointData.Add(_ZombieSpawnPoint[i]);
		}

		m_GetFBFrientProfileCount = _LevelZombieCount;
	}

	public void SetZombieInformation(float _ZombieHp , float _ZombieMoveSpeed , 
	                                 float _ZombieAttackSpeed ,float _ZombieAttackDamage ,float _ZombieDefense,
	                                 ArrayList _ZombieKind , string _BossID)
	{
		m_ZombieHp          = _ZombieHp;
		m_ZombieMoveSpeed   = _ZombieMoveSpeed;
		m_ZombieAttackSpeed = _ZombieAttackSpeed;
		m_ZombieAttackDamage = _ZombieAttackDamage;
		m_ZombieDefense      = _ZombieDefense;

		for(int i = 0 ; i < _ZombieKind.Count ; i++)
		{
			Debug.Log(_ZombieKind[i]);
			m_ZombieKind.Add(_ZombieKind[i]);
		}

		m_BossID = _BossID;
	}

	private void SpawnBoss()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_BossID , "Zombie" , true , SpawnBossStep2);
	}

	private void SpawnBossStep2(GameObject _Panel)
	{
		// Shows a game text picked by ID from 300001 to 300009, because the integer Random.Range
		// excludes its upper bound.
		CSGameManager.Instance.EnableGameText(UnityEngine.Random.Range(300001 , 300010).ToString());

		// Subtracting 0.1 keeps the float under the count, so flooring gives a valid index. With 4
		// points the value lies in 0..3.9 and floors to 0..3.
		int spawnPointindex     = (Mathf.FloorToInt(UnityEngine.Random.Range(0f , mSpawnPointData.Count - 0.1f)));
		GameObject spawnPoint   = mSpawnPointData[spawnPointindex] as GameObject;

		GameObject ZombieObj    = _Panel;
		ZombieObj.transform.position = spawnPoint.transform.position;
		ZombieObj.transform.rotation = spawnPoint.transform.rotation;

		CSZombieBaseScript zombieScript   = ZombieObj.GetComponent<CSZombieBaseScript>();

		if(zombieScript != null)
		{
			zombieScript.SetZombieData(m_ZombieHp , m_ZombieAttackDamage , m_ZombieDefense , m_ZombieMoveSpeed , m_ZombieAttackSpeed);
		}

		CSGameUIManager.Instance.ShowBossHP(m_BossID);
		CSGameUIManager.Instance.SetBossHP(1f);

		m_BossZomebieObj = ZombieObj;
		m_IsBossStage    = true;

		m_ZombieArray.Add(ZombieObj);
		m_BossID = string.Empty;
		// The timer equals the interval rather than exceeding it. The greater-than test in Update
		// therefore passes on the following frame, so regular spawning starts after about one
		// frame instead of a full interval.
		m_Timer  = m_ZombieSpawnInterval;
		m_BeginSpawn = true;
	}

	public void BeginSpawn()
	{
		int spawnPointCount = mSpawnPointData.Count;
		if(spawnPointCount > 0)
		{
			// A pending boss takes the place of the initial burst. The boss callback switches
			// straight to timed spawning, so m_ZombieInitCount is not used in that case.
			if(m_BossID != null && m_BossID != string.Empty) {
				SpawnBoss();
				return;
			}

			if(m_ZombieInitCount != 0)
			{
				BeginSpawnZombie();
			}
			else
			{
				m_BeginSpawn = true;
			}
		}
		else
		{
			Debug.LogError("Cant Get SpawnPoint or   No SpawnPoint Data");
		}
	}

	private void BeginSpawnZombie()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_ZombieKind[UnityEngine.Random.Range(0 , m_ZombieKind.Count)].ToString() , "Zombie" , true , BeginSpawnZombieStep2);
	}

	private void BeginSpawnZombieStep2(GameObject _Panel)
	{
		// Each loaded zombie uses one from the burst count and one from the level count. The next
		// load starts only from this callback, so the burst arrives one zombie at a time.
		m_ZombieInitCount--;

		int spawnPointindex     = UnityEngine.Random.Range(0 , mSpawnPointData.Count);
		GameObject spawnPoint   = mSpawnPointData[spawnPointindex] as GameObject;

		GameObject ZombieObj    = _Panel;
		ZombieObj.transform.position = spawnPoint.transform.position;
		ZombieObj.transform.rotation = spawnPoint.transform.rotation;

		Debug.Log("Zombie Spawn Point : " + spawnPoint.transform.position);
		Debug.Log("Zombie Point : " + ZombieObj.transform.position); 

		m_ZombieArray.Add(ZombieObj);

		CSZombieBaseScript zombieScript   = ZombieObj.GetComponent<CSZombieBaseScript>();

		if(zombieScript != null)
		{

			// Only the first zombie that spawns after a friend picture has arrived gets one as its
			// head.
			if(!m_IsSpawnFBZombie && m_FBFrientProfileList.Count != 0 )
			{
				Debug.Log("Set Zombie HeadGraph");
				zombieScript.SetZombieHeadGraph(m_FBFrientProfileList[UnityEngine.Random.Range(0 , m_FBFrientProfileList.Count)]);
				m_IsSpawnFBZombie = true;
			}

			zombieScript.SetZombieData(m_ZombieHp , m_ZombieAttackDamage , m_ZombieDefense , m_ZombieMoveSpeed , m_ZombieAttackSpeed);
			zombieScript.SetZombieType(CSZombieBaseScript.ZOMBIE_TYPE.FIRST_SPAWN);
		}

		m_LevelZombieCount = m_LevelZombieCount - 1;

		if(m_ZombieInitCount > 0)
		{
			BeginSpawnZombie();
		}
		else
		{
			m_Timer = m_ZombieSpawnInterval;
			m_BeginSpawn = true;
		}
	}

	void Update()
	{
		if(m_BeginSpawn)
		{
			if(m_Timer > m_ZombieSpawnInterval)
			{
				if(m_LevelZombieCount > 0)
				{
					int spawnPointCount = mSpawnPointData.Count;

					if(spawnPointCount > 0)
					{
						CheckZombie();
					}
				}

				m_Timer = 0;
			}

			// Once every level zombie has spawned, the end check runs after a third of the
			// interval. With a 3 s interval it runs from 1 s after each reset. A burst larger than
			// the level total, or loads that outlast an interval, take the count below zero.
			if(m_Timer > m_ZombieSpawnInterval / 3f && m_LevelZombieCount <= 0)
			{
				CheckGameOver();
			}		
			
			m_Timer += Time.deltaTime;
		}

		if(m_BossZomebieObj != null)
		{
			CSZombieBaseScript zombieScript = m_BossZomebieObj.GetComponent<CSZombieBaseScript>();
			
			if(zombieScript != null)
			{
				// With 250 current and 1000 max health, the boss bar is set to 0.25.
				float HpPercentage = zombieScript.m_CurrentHealth / zombieScript.m_MaxHealth;
				
				if(CSGameUIManager.Instance)
				{
					CSGameUIManager.Instance.SetBossHP(HpPercentage);
				}
			}
		}
	}

	/// <summary>
	/// Drops destroyed zombies, then starts a load if the live list is under the limit. For
	/// example, with a limit of 5 and 4 live zombies, one more load starts.
	/// </summary>
	private void CheckZombie()
	{
		if(m_ZombieArray.Count != 0)
		{
			for(int i = 0 ; i < m_ZombieArray.Count ; i++)
			{
				if(m_ZombieArray[i] == null)
				{
					m_ZombieArray.RemoveAt(i);
				}

			}
		}

		if(m_ZombieArray.Count < m_ZombieCountLimit)
		{
			SpawnZombie();
		}
	}



	private void SpawnZombie()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_ZombieKind[UnityEngine.Random.Range(0 , m_ZombieKind.Count)].ToString() , "Zombie" , true , SpawnZombieStep2);
	}

	private void SpawnZombieStep2(GameObject _Panel)
	{
		int spawnPointindex     = UnityEngine.Random.Range(0 , mSpawnPointData.Count);
		GameObject spawnPoint   = mSpawnPointData[spawnPointindex] as GameObject;

		GameObject ZombieObj    = _Panel;
		ZombieObj.transform.position = spawnPoint.transform.position;
		ZombieObj.transform.rotation = spawnPoint.transform.rotation;
		
		CSZombieBaseScript zombieScript   = ZombieObj.GetComponent<CSZombieBaseScript>();
		
		if(zombieScript != null)
		{
			zombieScript.SetZombieData(m_ZombieHp , m_ZombieAttackDamage , m_ZombieDefense , m_ZombieMoveSpeed , m_ZombieAttackSpeed);
		}
		
		m_ZombieArray.Add(ZombieObj);
		m_LevelZombieCount = m_LevelZombieCount - 1;
	}
	
	
	private void CheckGameOver()
	{
		if(m_ZombieArray.Count != 0)
		{
			for(int i = 0 ; i < m_ZombieArray.Count ; i++)
			{
				if(m_ZombieArray[i] == null)
				{
					m_ZombieArray.RemoveAt(i);
				}
			}
		}
		else
		{
			// The wave ends only on a call that finds the list already empty. A call that removes
			// the last null entries leaves the ending to the next check.
			if(m_IsBossStage)
			{
				m_IsBossStage = false;
				CSGameUIManager.Instance.HideBossHP();
			}

			// Hands control to the stage manager. Setting m_BeginSpawn to false stops Update's
			// spawning and end checks.
			CSStageManager.Instance.ChangeManager();

			m_BeginSpawn = false;
		}

	}



	/// <summary>
	/// Destroys the matching zombie and adds it back to the level count, so Update will spawn a
	/// replacement later.
	/// </summary>
	public void DestroyZombie(GameObject _Zombie)
	{
		if(m_ZombieArray.Count != 0)
		{
			for(int i = 0 ; i < m_ZombieArray.Count ; i++)
			{
				if(m_ZombieArray[i] == _Zombie)
				{
					Destroy(m_ZombieArray[i].gameObject);
					m_ZombieArray.RemoveAt(i);
					m_LevelZombieCount = m_LevelZombieCount + 1;
				}
			}
		}
	}



}
