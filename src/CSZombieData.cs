/*
 * Plain records for zombie types. CSZombie holds base stats, and CSZombiePVP holds, for each of
 * five stats, a starting value, a maximum and a contribution value.
 */
using UnityEngine;

public class CSZombie
{
	public string m_ID;
	public string m_Name;
	public string m_ModelName;
	public float  m_HP;
	public float  m_ATK;
	public float  m_DEF;
	public float  m_Move;
	public float  m_Speed;

	public CSZombiePVP m_ZombiePVP;

	public string m_ZombieID;
}


public class  CSZombiePVP
{
	public string m_ID;
	public string m_ModelName;
	public float  m_HP;
	public float  m_HP_Max;
	public float  m_HP_Contribution;
	public float  m_ATK;
	public float  m_ATK_Max;
	public float  m_ATK_Contribution;
	public float  m_DEF;
	public float  m_DEF_Max;
	public float  m_DEF_Contribution;
	public float  m_Move;
	public float  m_Move_Max;
	public float  m_Move_Contribution;
	public float  m_Speed;
	public float  m_Speed_Max;
	public float  m_Speed_Contribution;
}
