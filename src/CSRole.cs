/*
 * Describes one playable role. For each of four stats it keeps base, max, grow and conversion-rate
 * values from the Role table, plus a current value. The GetBattle methods turn a current value
 * into its battle figure by multiplying it by that stat's rate.
 */
using UnityEngine;

public class CSRole
{
	public int		m_Index;
	public string   m_ID;
	public string	m_Name;
	public string	m_PicName;
	public string   m_ModelName;
	public int      m_STR_Base;
	public int      m_STR_Max;
	public int      m_STR_GrowValue;
	public float		m_STR_ConverRate;
	public int      m_VIT_Base;
	public int      m_VIT_Max;
	public int      m_VIT_GrowValue;
	public float		m_VIT_ConverRate;
	public int      m_HIT_Base;
	public int      m_HIT_Max;
	public int      m_HIT_GrowValue;
	public float		m_HIT_ConverRate;
	public int      m_SPEED_Base;
	public int      m_SPEED_Max;
	public int      m_SPEED_GrowValue;
	public float		m_SPEED_ConverRate;
	public Color	m_Color;

	public string	m_Introduction{
		get{
			return CSStringTableManagerScript.Instance.GetString(m_IntroductionData);
		}
	}

	public System.Collections.ArrayList m_IntroductionData = new System.Collections.ArrayList();
	public int      m_STR;
	public int      m_VIT;
	public int      m_HIT;
	public int      m_SPEED;

	/// <summary>
	/// Current value times rate; for example, m_STR 12 with m_STR_ConverRate 0.5 gives 6.
	/// </summary>
	public float GetBattleSTR()
	{
		return this.m_STR * m_STR_ConverRate;
	}

	public float GetBattleVIT()
	{
		return m_VIT * m_VIT_ConverRate;
	}

	public float GetBattleHIT()
	{
		return m_HIT * m_HIT_ConverRate;
	}

	public float GetBattleSPEED()
	{
		return m_SPEED * m_SPEED_ConverRate;
	}
}
