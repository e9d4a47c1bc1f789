/*
 * Spawns and tracks the zombies of one floor's wave, and reports when the wave is cleared.
 * SetWaveInformation and SetZombieInformation must run before BeginSpawn. BeginSpawn spawns the
 * boss first if one is set, otherwise an initial batch, and then hands over to Update's timer.
 * Each spawn is an asynchronous prefab load whose callback places the zombie at a random spawn
 * point, applies the shared stats and adds it to m_ZombieArray. Once the remaining count is used
 * up and the list empties, CheckGameOver calls CSStageManager.ChangeManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSFloorSystemScript : MonoBehaviour   
{
	/// <summary>
	/// Per-path data set in the scene; the stage manager picks one entry of m_UniSplineInformation
	/// and reads its spline, door points, stop point and spawn points.
	/// </summary>
	[System.Serializable]
	public class UniSplineInformation
	{
		public UniSplineComponent m_UniSpline ;
		public GameObject m_CorrespondenceDoorPoint ;
		public GameObject m_StartDoorPointDummy ;
		public GameObject m_PlayerAtStartPointLookObj ;
		public GameObject[] m_ZombieSpawnPoint ;
		public StopPointInformation m_StopPointInformation ;
		public GameObject m_StartDoorObj ;
		public GameObject m_EndDoorObj ;
		public float   m_DoorOpenTweenValue ;
		public SceneAdornmentModule m_SceneAdornmentModule ;
	}

	[System.Serializable]
	public class StopPointInformation
	{
		public GameObject StopPoint ;
		public GameObject StopPointLookObj ;
	}

	[System.Serializable]
	public class SceneAdornmentModule
	{
		public GameObject[] AdornmentModule ;
	}

	/// <summary>
	/// Set once the boss or the initial batch has spawned; Update does nothing until then, and
	/// CheckGameOver clears it when the wave ends.
	/// </summary>
	bool m_BeginSpawn = false ;
	int m_Zombie_priority ;
	float m_Timer = 0.0f;
	private string m_BossID ;

	public UniSplineInformation[] m_UniSplineInformation ;
	List<GameObject> m_ZombieArray = new List<GameObject>();
	ArrayList m_SpawnPointData = new ArrayList();
	ArrayList m_ZombieKind = new ArrayList();

	/// <summary>
	/// Zombies still to spawn in this wave. Each non-boss spawn lowers it and DestroyZombie raises
	/// it again, so a zombie removed that way is spawned anew.
	/// </summary>
	int m_LevelZombieCount = 0 ;
	/// <summary>
	/// Maximum live zombies; CheckZombie spawns only while m_ZombieArray holds fewer.
	/// </summary>
	int m_ZombieCountLimit = 0;
	float m_ZombieSpawnInterval = 0 ;
	int m_ZombieInitCount = 0 ;
	UniSplineComponent m_UniSpline ;
	float       m_ZombieHp , m_ZombieMoveSpeed , m_ZombieAttackSpeed , m_ZombieAttackDamage , m_ZombieDefense;
	bool        m_IsBossStage = false;

	/// <summary>
	/// Only one zombie per wave gets a friend's picture as its head, and only from the initial
	/// batch.
	/// </summary>
	bool        m_IsSpawnFBZombie = false ;
	int         m_GetFBFrientProfileCount = 0 ;
	List<Texture2D>      m_FBFrientProfileList = new List<Texture2D>() ;  
	GameObject            m_BossZomebieObj ;
	public string GetBossID()
	{
		return m_BossID;
	}
	public List<GameObject> GetZombieArray()
	{
		return m_ZombieArray;
	}
	/// <summary>
	/// Requests a profile picture for each friend id returned for m_GetFBFrientProfileCount, which
	/// holds the wave's zombie count; each picture arrives later through GetFriendProfileStep2.
	/// Only BeginSpawnZombieStep2 reads the list, so pictures arriving after the initial batch is
	/// placed are not applied.
	/// </summary>
	public void GetFriendProfileStep1()
	{
		Debug.Log(" GetFriendProfileStep1()");
		ArrayList FBFrientIDList = CSGameManager.Instance.GetFBFriend(m_GetFBFrientProfileCount);
		Debug.Log("This Player Have " +FBFrientIDList.Count+ " Friend");
		if(FBFrientIDList.Count == 0)
		{
			return;
		}

		for(int i = 0 ; i < FBFrientIDList.Count ; i++ )
		{
			if(FBFrientIDList[i] != null )
			{ 
				Facebook.instance.fetchProfileImageForUserId( FBFrientIDList[i].ToString() , GetFriendProfileStep2);  
			}
		}
		Debug.Log("GetFriendProfileStep1 Over");
	}
	/// <summary>
	/// A null image is logged and dropped, so the list holds only images that loaded.
	/// </summary>
	public void GetFriendProfileStep2( Texture2D _ProfileImage )
	{
		if(_ProfileImage == null )
		{
			Debug.Log("Get FBFriend Profile Field");
			return ;
		}
		Debug.Log("Get FBFriend Profile Success");
		m_FBFrientProfileList.Add(_ProfileImage) ;

	}
	/// <summary>
	/// Spawn points are appended to m_SpawnPointData, so a second call adds to the points of the
	/// first.
	/// </summary>
	public void SetWaveInformation(  int _LevelZombieCount , int _ZombieCountLimit , float _ZombieSpawnInterval ,  int _ZombieInitCount , GameObject[] _ZombieSpawnPoint , UniSplineComponent _UniSpline   )
	{
		m_LevelZombieCount = _LevelZombieCount ;
		m_ZombieCountLimit = _ZombieCountLimit ;
		m_ZombieSpawnInterval = _ZombieSpawnInterval ;
		m_ZombieInitCount = _ZombieInitCount ;
		m_UniSpline = _UniSpline ;
		for( int i = 0 ; i < _ZombieSpawnPoint.Length ; i++ )
		{
			m_SpawnPointData.Add(_ZombieSpawnPoint[i]);            
		}
		m_GetFBFrientProfileCount = _LevelZombieCount ;
	}
	/// <summary>
	/// Keeps only the zombie ids that CSZombieDataManager knows and logs the rest; spawns pick
	/// uniformly among those kept.
	/// </summary>
	public void SetZombieInformation( float _ZombieHp , float _ZombieMoveSpeed , float _ZombieAttackSpeed , float _ZombieAttackDamage , float _ZombieDefense , ArrayList _ZombieKind , string _BossID)
	{
		m_ZombieHp = _ZombieHp ;
		m_ZombieMoveSpeed = _ZombieMoveSpeed ;
		m_ZombieAttackSpeed = _ZombieAttackSpeed ;
		m_ZombieAttackDamage = _ZombieAttackDamage ;
		m_ZombieDefense = _ZombieDefense ;

		for( int i = 0 ; i < _ZombieKind.Count ; i ++ )
		{
			string ZombieID = _ZombieKind[i].ToString() ;
			CSZombie ZombieData = CSZombieDataManager.Instance.GetDataByID( ZombieID ); 
			if(ZombieData != null )
			{
				m_ZombieKind.Add(_ZombieKind[i]);
			}
			else
			{
				Debug.Log("no zombie, id:"+_ZombieKind[i]);
			}     
		}
		m_BossID = _BossID ;		
	}
	private void SpawnBoss()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_BossID , "Zombie" , true , SpawnBossStep2);
	}
	private void NoPause()
	{
		CSGameManager.s_IsPause = false; 
		CSGameUIManager.Instance.m_EasyTouch.SetActive( true ) ;
	}
	/// <summary>
	/// In the tutorial the game pauses, the player loses invincibility and zombies become
	/// invincible until the tutorial step calls NoPause. Otherwise a random text id from 300001 to
	/// 300009 is shown, since the int Range excludes its upper bound.
	/// </summary>
	private void SpawnBossStep2( GameObject _Panel )
	{
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			CSPlayerControllerScript.Instance.m_Invincible = false ;
			CSGameManager.s_IsInvincibleZombie = true ;
			CSGameManager.s_IsPause = true; 
			CSTutorialManager.Instance.Click();
			CSTutorialManager.Instance.DoTutorial(NoPause);
		}
		else
		{
			CSGameManager.Instance.EnableGameText( Random.Range(300001,300010).ToString() );
		}

		// Picks an index below the point count: with 3 points Range gives 0 to 2.9, and the floor
		// yields 0, 1 or 2.
		int Random_Number = Mathf.FloorToInt(Random.Range( 0.0f , m_SpawnPointData.Count-0.1f ));
		GameObject SpawnPointObj = m_SpawnPointData[ Random_Number  ] as GameObject;
		GameObject NewZombieObj = _Panel ;
		NewZombieObj.transform.position =  SpawnPointObj.transform.position ;
		NewZombieObj.transform.rotation =  SpawnPointObj.transform.rotation ;  
		CSZombieBaseScript ZombieScript = NewZombieObj.GetComponent<CSZombieBaseScript>() ;
		if(ZombieScript != null )
		{
			ZombieScript.SetZombieData( m_ZombieHp , m_ZombieAttackDamage , m_ZombieDefense , m_ZombieMoveSpeed , m_ZombieAttackSpeed  );
		}
		CSGameUIManager.Instance.ShowBossHP( m_BossID );
		CSGameUIManager.Instance.SetBossHP(1.0f);
		m_BossZomebieObj = NewZombieObj ;
		m_IsBossStage = true;
		m_ZombieArray.Add(NewZombieObj);
		// Cleared so GetBossID reports no boss and a later BeginSpawn does not spawn it again. The
		// boss does not lower m_LevelZombieCount.
		m_BossID = string.Empty ;
		// With the timer equal to the interval, Update's strict greater-than check fails on the
		// first frame; after one deltaTime is added, the next frame runs the first regular spawn.
		m_Timer = m_ZombieSpawnInterval ;
		m_BeginSpawn = true ;
	}
	/// <summary>
	/// Needs at least one spawn point; with none it only logs an error and spawning never starts.
	/// </summary>
	public void BeginSpawn()
	{
		int Spawn_Count = m_SpawnPointData.Count ;
		if( Spawn_Count != 0 )
		{
			if( m_BossID != null && m_BossID != string.Empty )
			{
				SpawnBoss();
			}
			else if( m_ZombieInitCount != 0)
			{
				BeginSpawnZombie();
			}
			else
			{
				m_BeginSpawn = true ;
			}
		}
		else
		{
			Debug.LogError("Cant Get SpawnPoint or   No SpawnPoint Data");
		}
	}
	private void BeginSpawnZombie()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( m_ZombieKind[Random.Range(0,m_ZombieKind.Count)].ToString() , "Zombie" , true , BeginSpawnZombieStep2 );
	}
	/// <summary>
	/// Each load callback requests the next load until m_ZombieInitCount reaches zero. With an
	/// initial count of 3, three zombies load in sequence and m_LevelZombieCount drops by 3 before
	/// the timer takes over.
	/// </summary>
	private void BeginSpawnZombieStep2( GameObject _Panel )
	{
		m_ZombieInitCount-=1;
		int Random_Number = Random.Range(0,m_SpawnPointData.Count);
		GameObject SpawnPointObj = m_SpawnPointData[ Random_Number ] as GameObject ;
		GameObject NewZombieObj = _Panel ;
		NewZombieObj.transform.position =  SpawnPointObj.transform.position ;
		NewZombieObj.transform.rotation =  SpawnPointObj.transform.rotation ;
		m_ZombieArray.Add(NewZombieObj);
		CSZombieBaseScript ZombieScript = NewZombieObj.GetComponent<CSZombieBaseScript>() ;
		if(ZombieScript != null )
		{

			if(m_IsSpawnFBZombie == false && m_FBFrientProfileList.Count != 0 )
			{
				ZombieScript.SetZombieHeadGraph(  m_FBFrientProfileList[Random.Range(0,m_FBFrientProfileList.Count)] ) ;
				m_IsSpawnFBZombie = true ;
			}
			ZombieScript.SetZombieData( m_ZombieHp , m_ZombieAttackDamage , m_ZombieDefense , m_ZombieMoveSpeed , m_ZombieAttackSpeed  );
			ZombieScript.SetZombieType(CSZombieBaseScript.ZOMBIE_TYPE.FIRST_SPAWN);//设置僵尸类型
		}

		m_LevelZombieCount--;
		if( m_ZombieInitCount > 0 )
		{
			BeginSpawnZombie();
		}
		else
		{
			m_Timer = m_ZombieSpawnInterval ;
			m_BeginSpawn = true ;
		}

	}

	void Update () 
	{
		if( m_BeginSpawn == true )
		{
			// A spawn is tried at most once per interval and only while zombies remain; the timer
			// resets either way.
			if( m_Timer > m_ZombieSpawnInterval )
			{
				if( m_LevelZombieCount > 0 )
				{
					int SpawnPointCount = m_SpawnPointData.Count ;
					if( SpawnPointCount != 0 )
					{
						CheckZombie();
					}
				}
				m_Timer = 0.0f ;
			}
			// Clearing is checked only after the last zombie has been requested and a third of an
			// interval has passed since the last reset. Loads that outlast an interval can take
			// the count below zero.
			if( m_Timer > m_ZombieSpawnInterval/3.0f && m_LevelZombieCount <= 0  )
			{
				CheckGameOver();
			}
			m_Timer+=Time.deltaTime;
		}
		// Each frame the boss bar shows current over max health, so 250 of 1000 gives 0.25. A
		// destroyed boss object compares equal to null, which stops the updates.
		if( m_BossZomebieObj != null )
		{
			CSZombieBaseScript ZombieScript = m_BossZomebieObj.GetComponent<CSZombieBaseScript>();
			if( ZombieScript != null )
			{
				float CurBossHealth = ZombieScript.m_CurrentHealth/ZombieScript.m_MaxHealth ;
				if( CSGameUIManager.Instance )
				{ 
					CSGameUIManager.Instance.SetBossHP( CurBossHealth ); 
				}
			}
		}
	}
	/// <summary>
	/// Prunes destroyed entries, which Unity objects compare equal to null, then requests at most
	/// one new zombie if the live count is under the limit.
	/// </summary>
	private void CheckZombie()
	{ 
		if(m_ZombieArray.Count > 0 )
		{ 
			for( int i = 0 ; i < m_ZombieArray.Count ; i ++ )
			{
				if( m_ZombieArray[i] == null ) 
				{
					m_ZombieArray.RemoveAt(i);
				}
			}
		}
		if( m_ZombieArray.Count < m_ZombieCountLimit )
		{ 
			SpawnZombie(); 
		}
	}
	private void SpawnZombie ()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( m_ZombieKind[Random.Range(0,m_ZombieKind.Count)].ToString() , "Zombie" , true , SpawnZombieStep2 );
	}
	private void SpawnZombieStep2 (GameObject _Panel)
	{
		int Random_Number = Random.Range(0,m_SpawnPointData.Count);
		GameObject SpawnPointObj = m_SpawnPointData[ Random_Number ] as GameObject ;
		GameObject NewZombieObj = _Panel ;
		NewZombieObj.transform.position =  SpawnPointObj.transform.position ;
		NewZombieObj.transform.rotation =  SpawnPointObj.transform.rotation ;
		CSZombieBaseScript ZombieScript = NewZombieObj.GetComponent<CSZombieBaseScript>() ;
		if(ZombieScript != null )
		{
			ZombieScript.SetZombieData( m_ZombieHp , m_ZombieAttackDamage , m_ZombieDefense , m_ZombieMoveSpeed , m_ZombieAttackSpeed  );
		}
		m_ZombieArray.Add(NewZombieObj);
		m_LevelZombieCount--;

	}
	/// <summary>
	/// While entries remain it only prunes them. The wave ends on a later call that finds the list
	/// empty: that call hides the boss bar if a boss spawned, starts the stage manager's wave
	/// change and stops spawning.
	/// </summary>
	private void CheckGameOver()
	{
		if(m_ZombieArray.Count > 0 )
		{ 
			for( int i = 0 ; i < m_ZombieArray.Count ; i ++ )
			{
				if( m_ZombieArray[i] == null ) 
				{
					m_ZombieArray.RemoveAt(i);
				}
			}
		}
		else
		{
			if( m_IsBossStage )
			{
				m_IsBossStage = false ;
				CSGameUIManager.Instance.HideBossHP();
			}
			CSStageManager.Instance.ChangeManager();			
			m_BeginSpawn = false ;
		}
	}
	/// <summary>
	/// Destroys the given zombie if it is in the list, removes it, and counts it back into the
	/// zombies still to spawn.
	/// </summary>
	public void DestroyZombie( GameObject _Zombie )
	{
		for( int i = 0 ; i < m_ZombieArray.Count ; i ++ )
		{
			if( m_ZombieArray[i] == _Zombie )
			{
				Destroy(m_ZombieArray[i].gameObject);
				m_ZombieArray.RemoveAt(i);
				m_LevelZombieCount ++ ;
			} 
		}		
	}
}
