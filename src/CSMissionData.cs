using UnityEngine;
using System.Collections;

/// <summary>
/// Mission row; name and description are kept as string table data and resolved each time they are
/// read, so they follow the current language.
/// </summary>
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
	
	/// <summary>
	/// Progress kept beside m_Goal and m_State.
	/// </summary>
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
