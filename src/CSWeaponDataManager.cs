/*
 * Loads the Weapon table into a list of CSWeaponData, one per row after the header, and serves
 * lookups by ID, index and equipment part. Current values start at the table minimums and are
 * later overwritten through SetData. UpdateIsLock sets each weapon's lock flag from a level in
 * CSLevelManager, so it needs level data loaded; each call recomputes every flag from current
 * level scores.
 */
using UnityEngine;
using System.Collections;

public class CSWeaponDataManager : MonoBehaviour {
	private static CSWeaponDataManager s_Instance;
	public ArrayList	m_WeaponDatas = new ArrayList();

	/// <summary>
	/// Column indices of the Weapon table in file order. The three name columns are 1, 17 and 18,
	/// and LOCK_LEVEL is 26.
	/// </summary>
	public enum LoadWeaponDataType
	{
		WEAPONID = 0,
		WEAPONNAME_CHT,
		WEAPONTYPE,
		IMAGENAME, 
		MODELNAME,
		MINDAMAGEVALUE,
		MAXDAMAGEVALUE,
		DAMAGEGROWPARAMETER,
		MINAMMOCOUNTVALUE,
		MAXAMMOCIUNTVALUE,
		AMMOCOUNTGROWPARAMETER,
		MINATKSPDVALUE,
		MAXATKSPDVALUE,
		ATKSPDGROWPARAMETER,
		MINHITRATEVALUE,
		MAXHITRATEVALUE,
		HITRATEGROWPARAMETER,
		WEAPONNAME_ENGLISH,
		WEAPONNAME_CHS,
		BULLET_ID,
		BASEDAMAGEVALUE,
		ADDDAMAGEVALUE,
		BASEATKSPDVALUE,
		ADDATKSPDVALUE,
		BASEHITRATEVALUE,
		ADDHITRATEVALUE,
		LOCK_LEVEL,
	}


	public static CSWeaponDataManager Instance
	{
		get
		{
			return s_Instance;
		}
	}
	
	void Awake()
	{
		s_Instance = this;
	}
	
	public void Init()
	{
		CSLoadingText.LoadTextFile("Weapon", "Data", CSLoadingText.FileSeparateType.TAB, true, this.LoadWeaponDataComplete);
	}
	
	protected void	LoadWeaponDataComplete(ArrayList array)
	{
		ParseWeaponData(array);
	}

	protected void ParseWeaponData(ArrayList array)
	{
		// IsFirst skips the header row, and rows are kept in file order, which GetDataByIndex
		// relies on.
		bool	IsFirst = true;

		foreach(string[] items in array)
		{
			if(IsFirst)
			{
				IsFirst = false;
			}
			else
			{
				CSWeaponData	WeaponData = new CSWeaponData();

				WeaponData.m_WeaponID = CSCommonFunctionScript.GetStringData(items, (int)LoadWeaponDataType.WEAPONID);
				WeaponData.m_WeaponType = (CSEquipmentPart)CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.WEAPONTYPE);
				WeaponData.m_ImageName = CSCommonFunctionScript.GetStringData(items, (int)LoadWeaponDataType.IMAGENAME);
				WeaponData.m_ModelName = CSCommonFunctionScript.GetStringData(items, (int)LoadWeaponDataType.MODELNAME);
				WeaponData.m_MinDamageValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.MINDAMAGEVALUE);
				WeaponData.m_MaxDamageValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.MAXDAMAGEVALUE);
				WeaponData.m_GrowDamageValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.DAMAGEGROWPARAMETER);
				WeaponData.m_BaseDamageValue = CSCommonFunctionScript.GetFloatData(items, (int)LoadWeaponDataType.BASEDAMAGEVALUE);
				WeaponData.m_AddDamageValue = CSCommonFunctionScript.GetFloatData(items, (int)LoadWeaponDataType.ADDDAMAGEVALUE);
				// Each current value starts at its minimum, so the GetBattle figures use the
				// minimum until SetData changes it.
				WeaponData.m_NowDamageValue = WeaponData.m_MinDamageValue;
				WeaponData.m_MinAmmoCountValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.MINAMMOCOUNTVALUE);
				WeaponData.m_MaxAmmoCountValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.MAXAMMOCIUNTVALUE);
				WeaponData.m_GrowAmmoCountValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.AMMOCOUNTGROWPARAMETER);
				WeaponData.m_NowAmmoCountValue = WeaponData.m_MinAmmoCountValue;
				WeaponData.m_MinAtkSpdValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.MINATKSPDVALUE);
				WeaponData.m_MaxAtkSpdValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.MAXATKSPDVALUE);
				WeaponData.m_GrowAtkSpdValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.ATKSPDGROWPARAMETER);
				WeaponData.m_BaseAtkSpdValue = CSCommonFunctionScript.GetFloatData(items, (int)LoadWeaponDataType.BASEATKSPDVALUE);
				WeaponData.m_AddAtkSpdValue = CSCommonFunctionScript.GetFloatData(items, (int)LoadWeaponDataType.ADDATKSPDVALUE);
				WeaponData.m_NowAtkSpdValue = WeaponData.m_MinAtkSpdValue;
				WeaponData.m_MinHitRateValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.MINHITRATEVALUE);
				WeaponData.m_MaxHitRateValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.MAXHITRATEVALUE);
				WeaponData.m_GrowHitRateValue = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.HITRATEGROWPARAMETER);
				WeaponData.m_BaseHitRateValue =CSCommonFunctionScript.GetFloatData(items, (int)LoadWeaponDataType.BASEHITRATEVALUE);
				WeaponData.m_AddHitRateValue =CSCommonFunctionScript.GetFloatData(items, (int)LoadWeaponDataType.ADDHITRATEVALUE);
				WeaponData.m_NowHitRateValue = WeaponData.m_MinHitRateValue;
				WeaponData.m_BulletID = CSCommonFunctionScript.GetStringData(items, (int)LoadWeaponDataType.BULLET_ID);
				WeaponData.m_LockLevel = CSCommonFunctionScript.GetIntData(items, (int)LoadWeaponDataType.LOCK_LEVEL);
				// Names go into m_NameData in the order WEAPONNAME_CHT, WEAPONNAME_ENGLISH,
				// WEAPONNAME_CHS (columns 1, 17 and 18), and m_WeaponName resolves them through
				// CSStringTableManagerScript.
				WeaponData.m_NameData.Add(CSCommonFunctionScript.GetStringData(items, (int)LoadWeaponDataType.WEAPONNAME_CHT));
				WeaponData.m_NameData.Add(CSCommonFunctionScript.GetStringData(items, (int)LoadWeaponDataType.WEAPONNAME_ENGLISH));
				WeaponData.m_NameData.Add(CSCommonFunctionScript.GetStringData(items, (int)LoadWeaponDataType.WEAPONNAME_CHS));
				m_WeaponDatas.Add(WeaponData);
			}
		}
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public	ArrayList	GetAllData()
	{
		return m_WeaponDatas;
	}

	/// <summary>
	/// Builds a new list of weapons whose m_WeaponType equals the given part, keeping file order.
	/// </summary>
	public	ArrayList	GetAllDataByType(CSEquipmentPart EquipmentPart)
	{
		ArrayList array = new ArrayList();

		foreach(CSWeaponData data in m_WeaponDatas)
		{
			if(data.m_WeaponType == EquipmentPart)
			{
				array.Add(data);
			}
		}

		return array;
	}

	public CSWeaponData GetDataByID(string weaponid)
	{
		if(null == m_WeaponDatas)
		{
			return null;
		}
		// Linear search: the first row with a matching ID wins, and an unknown ID gives null.
		for (int i=0; i<m_WeaponDatas.Count; i++)
		{
			CSWeaponData data = (CSWeaponData) m_WeaponDatas[i];
			if(data.m_WeaponID.Equals(weaponid))
			{
				return data;
			}
			
		}
		
		
		return null;
	}

	/// <summary>
	/// The index is 0-based over data rows, so 0 is the first weapon after the header. An index at
	/// or past Count gives null, while a negative index makes ArrayList throw.
	/// </summary>
	public CSWeaponData GetDataByIndex(int index)
	{
		if(index >= m_WeaponDatas.Count)
		{
			return null;
		}
		
		return (CSWeaponData)m_WeaponDatas[index];
	}

	public	CSWeaponData	SetData(string ID, int DamageValue, int AmmoCountValue, int AtkSpdValue, int HitRateValue)
	{
		// The ID must exist; otherwise Weapon is null and the next line throws. The same shared
		// object is returned after updating.
		CSWeaponData Weapon = GetDataByID(ID);
		Weapon.m_NowDamageValue = DamageValue;
		Weapon.m_NowAmmoCountValue = AmmoCountValue;
		Weapon.m_NowAtkSpdValue = AtkSpdValue;
		Weapon.m_NowHitRateValue = HitRateValue;

		return Weapon;
	}

	public void UpdateIsLock()
	{
		foreach(CSWeaponData weapon in this.m_WeaponDatas)
		{
			// The level looked up is one below m_LockLevel; for example, m_LockLevel 3 reads level
			// number 2.
			CSLevel level = CSLevelManager.Instance.GetDataByNumber(weapon.m_LockLevel - 1);

			// If no such level exists the weapon is unlocked. A level with m_Score 0 locks it, and
			// any other score unlocks it.
			if(level == null)
			{
				weapon.m_IsLock = false;
			}
			else if(level.m_Score == 0)
			{
				weapon.m_IsLock = true;
			}
			else
			{
				weapon.m_IsLock = false;
			}
		}

	}

	
} 
