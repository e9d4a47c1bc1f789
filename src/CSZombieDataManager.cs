/*
 * Loads two tab-separated tables into dictionaries keyed by ID: Zombie rows into CSZombie records
 * and Pvp_Zombie rows into CSZombiePVP records. Init starts only the first load, and ParseData
 * starts the second from its own callback. PVP lookups therefore find nothing until both tables
 * have been parsed. The singleton Instance is set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSZombieDataManager : MonoBehaviour {

	private static CSZombieDataManager s_Instance;

	private Dictionary<string, CSZombie>	m_AllData = new Dictionary<string, CSZombie>();
	private Dictionary<string, CSZombiePVP>	m_AllPvpData = new Dictionary<string, CSZombiePVP>();
	
	public static CSZombieDataManager Instance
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
	
	public void Init () 
	{
		CSLoadingText.LoadTextFile("Zombie", "Data", CSLoadingText.FileSeparateType.TAB, true, this.ParseData);
	}
	
	private void ParseData(ArrayList TextData)
	{

		CSZombie	Data;

		// Row 0 is skipped. A repeated ID makes Dictionary.Add throw, and then the PVP load below
		// is never started.
		for(int i = 1; i < TextData.Count; ++i)
		{
			string[]	Items = TextData[i] as string[];
			Data		= new CSZombie();
			Data.m_ID				= CSCommonFunctionScript.GetStringData(Items, 0);
			Data.m_Name				= CSCommonFunctionScript.GetStringData(Items, 1);
			Data.m_ModelName		= CSCommonFunctionScript.GetStringData(Items, 2);
			Data.m_HP				= CSCommonFunctionScript.GetFloatData(Items, 3);
			Data.m_ATK				= CSCommonFunctionScript.GetFloatData(Items, 4);
			Data.m_DEF				= CSCommonFunctionScript.GetFloatData(Items, 5);
			Data.m_Move				= CSCommonFunctionScript.GetFloatData(Items, 6);
			Data.m_Speed			= CSCommonFunctionScript.GetFloatData(Items, 7);


			m_AllData.Add(Data.m_ID, Data);			
		}

		// Chained here so the PVP table is requested only after every Zombie row has been added.
		CSLoadingText.LoadTextFile("Pvp_Zombie", "Data", CSLoadingText.FileSeparateType.TAB, true, this.ParsePvpData);
	}

	private void ParsePvpData(ArrayList TextData)
	{
		
		CSZombiePVP	pvpData;
		
		for(int i = 1; i < TextData.Count; ++i)
		{
			string[]	Items = TextData[i] as string[];
			pvpData		= new CSZombiePVP();
			pvpData.m_ID					= CSCommonFunctionScript.GetStringData(Items, 0);
			// Column 1 of the PVP table is not read; the stats follow from column 3 as value, max
			// and contribution triples.
			pvpData.m_ModelName				= CSCommonFunctionScript.GetStringData(Items, 2);
			pvpData.m_HP					= CSCommonFunctionScript.GetFloatData(Items, 3);
			pvpData.m_HP_Max				= CSCommonFunctionScript.GetFloatData(Items, 4);
			pvpData.m_HP_Contribution		= CSCommonFunctionScript.GetFloatData(Items, 5);
			
			pvpData.m_ATK					= CSCommonFunctionScript.GetFloatData(Items, 6);
			pvpData.m_ATK_Max				= CSCommonFunctionScript.GetFloatData(Items, 7);
			pvpData.m_ATK_Contribution		= CSCommonFunctionScript.GetFloatData(Items, 8);
			
			pvpData.m_DEF					= CSCommonFunctionScript.GetFloatData(Items, 9);
			pvpData.m_DEF_Max				= CSCommonFunctionScript.GetFloatData(Items, 10);
			pvpData.m_DEF_Contribution		= CSCommonFunctionScript.GetFloatData(Items, 11);
			
			pvpData.m_Move					= CSCommonFunctionScript.GetFloatData(Items, 12);
			pvpData.m_Move_Max				= CSCommonFunctionScript.GetFloatData(Items, 13);
			pvpData.m_Move_Contribution		= CSCommonFunctionScript.GetFloatData(Items, 14);
			
			pvpData.m_Speed					= CSCommonFunctionScript.GetFloatData(Items, 15);
			pvpData.m_Speed_Max				= CSCommonFunctionScript.GetFloatData(Items, 16);
			pvpData.m_Speed_Contribution	= CSCommonFunctionScript.GetFloatData(Items, 17);
			
			
			
			m_AllPvpData.Add(pvpData.m_ID,pvpData);			
		}

	}

	/// <summary>
	/// Returns the live dictionary, not a copy.
	/// </summary>
	public Dictionary<string, CSZombie> GetAllData()
	{
		return m_AllData;
	}
	
	public CSZombie	GetDataByID(string ID)
	{
		if(m_AllData.ContainsKey(ID) == false)
		{
			return null;
		}
		
		return m_AllData[ID];
	}

	/// <summary>
	/// Also the live dictionary; it is empty until ParsePvpData has run.
	/// </summary>
	public Dictionary<string, CSZombiePVP> GetAllPvpData()
	{
		return m_AllPvpData;
	}

	/// <summary>
	/// An unknown ID, or a call before the PVP table has loaded, gives null.
	/// </summary>
	public CSZombiePVP	GetPvpPDataByID(string ID)
	{
		if(m_AllPvpData.ContainsKey(ID) == false)
		{
			return null;
		}
		
		return m_AllPvpData[ID];
	}
}
