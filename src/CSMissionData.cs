/*
 * A plain record for one mission row. It holds the id, type, goal, time and reward from the
 * mission table, plus the server state and accomplishment count. m_Name and m_Description look up
 * the string table on every read, using the stored name and description data.
 */
using UnityEngine;
using System.Collections;

public class CSMissionData  {
	
	public int m_ID ;
	public System.Collections.ArrayList m_NameData = new System.Collections.ArrayList();
	public System.Collections.ArrayList m_DescriptionData = new System.Collections.ArrayList();
	
	public MISSION_TYPE m_Type ;
	public VARIABLE_TYPE m_TypeDetail ;
	public int m_Time ;
	public int m_Goal ;
	public REWARD_TYPE m_RewardType ;
	public int m_RewardID ;
	public int m_RewardAmount ;
	
	public MISSION_STATE m_State ;
	
	public int m_AccomplishCount ;
	
	public string m_Name{
		get{
			return CSStringTableManagerScript.Instance.GetString( m_NameData );
		}
	}
	public string m_Description{
		get{
			return CSStringTableManagerScript.Instance.GetString( m_DescriptionData );
		}
	}
}

/// <summary>
/// Mission table column 4.
/// </summary>
public enum MISSION_TYPE
{
	FIRST_TIME = 1,
	BATTLE = 2,
	CLEAR_STAGE = 3,
}

/// <summary>
/// Mission table column 5.
/// </summary>
public enum VARIABLE_TYPE
{
	None = 0,
	FIRST_USEITEM = 1,
	FIRST_UPGRADEROLE = 2,
	FIRST_PLAYNORMAL = 3,
	FIRST_PLAYDEATH = 4,
	FIRST_BUYTOOL = 5,
	DEATH_TOTALKILL = 6,
	DEATH_NOINJURE = 7,
	DEATH_BEATBOSS = 8,
	CLEAR_EASY = 9,
}

/// <summary>
/// Mission table column 11.
/// </summary>
public enum REWARD_TYPE
{
	SILVER = 1,
	GOLDEN = 2,
}

/// <summary>
/// The server's mission flag.
/// </summary>
public enum MISSION_STATE
{
	LOCK = 0,
	UNLOCK = 1,
	RECEIVED = 2,
}
