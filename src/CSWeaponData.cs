/*
 * Describes one weapon row: min, max, grow and current values for damage, ammo, attack speed and
 * hit rate, plus base and add factors. The GetBattle methods combine the current values with the
 * player's role stats from CSPlayerData, so they need a role to be available there.
 */
using UnityEngine;
using System.Collections;

public class CSWeaponData
{
	public string 				m_WeaponID;
	public string				m_WeaponName {
		get {
			return CSStringTableManagerScript.Instance.GetString(m_NameData);
		}
	}
	public ArrayList			m_NameData = new ArrayList();
	public CSEquipmentPart 		m_WeaponType;
	public string 				m_ImageName;
	public string 				m_ModelName;
	public int 					m_MinDamageValue;
	public int 					m_MaxDamageValue;
	public int 					m_GrowDamageValue;
	public int 					m_NowDamageValue;
	public float				m_BaseDamageValue;
	public float				m_AddDamageValue;
	public int 					m_MinAmmoCountValue;
	public int 					m_MaxAmmoCountValue;
	public int 					m_GrowAmmoCountValue;
	public int 					m_NowAmmoCountValue;
	public int 					m_MinAtkSpdValue;
	public int 					m_MaxAtkSpdValue;
	public int 					m_GrowAtkSpdValue;
	public int 					m_NowAtkSpdValue;
	public float				m_BaseAtkSpdValue;
	public float				m_AddAtkSpdValue;
	public int 					m_MinHitRateValue;
	public int 					m_MaxHitRateValue;
	public int 					m_GrowHitRateValue;
	public int 					m_NowHitRateValue;
	public float				m_BaseHitRateValue;
	public float				m_AddHitRateValue;
	public string				m_BulletID;
	public int					m_LockLevel;
	public bool					m_IsLock = true;

	/// <summary>
	/// Adds role strength to the weapon part. For example, base 10, now 3 and add 2 give 16, and
	/// with a battle STR of 7.5 the result is 23.5.
	/// </summary>
	public float GetBattleDanage()
	{
		float STR = CSPlayerData.Instance.GetRoleData().GetBattleSTR();
		float weapon = m_BaseDamageValue + (m_NowDamageValue * m_AddDamageValue);
		return weapon + STR;
	}

	public int GetBattleAmmo()
	{
		return this.m_NowAmmoCountValue;
	}

	/// <summary>
	/// Unlike damage, both the weapon term and role speed are subtracted. For example, base 1.0,
	/// now 2 and add 0.1 give 0.8, and minus a battle SPEED of 0.2 the result is 0.6.
	/// </summary>
	public float GetBattleAtkSpeed()
	{
		float SPEED = CSPlayerData.Instance.GetRoleData().GetBattleSPEED();
		float weapon = m_BaseAtkSpdValue - (m_NowAtkSpdValue * m_AddAtkSpdValue);
		return weapon - SPEED;
	}

	/// <summary>
	/// Same shape as attack speed: base 0.9, now 2 and add 0.1 give 0.7, and minus a battle HIT of
	/// 0.3 the result is 0.4.
	/// </summary>
	public float GetBattleHitRate()
	{
		float HIT = CSPlayerData.Instance.GetRoleData().GetBattleHIT();
		float weapon = m_BaseHitRateValue - (m_NowHitRateValue * m_AddHitRateValue);
		return weapon - HIT;
	}
}

/// <summary>
/// Index into CSPlayerData's seven equipment slots; minus one it is the battle weapon slot (Pistol, Rifle, Hand, Pelt).
/// </summary>
public enum CSEquipmentPart
{
	Pistol = 1,
	Rifle = 2,
	Hand = 3,
	Pelt = 4,
	Item_1 = 5,
	Item_2 = 6,
}
