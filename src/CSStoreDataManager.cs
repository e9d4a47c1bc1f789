/*
 * Parses the Store table into CSStore entries keyed by store ID and answers lookups by ID, by base
 * item ID and by store tab type. Each entry's m_Item is resolved through CSItemManager once during
 * ParseData, so it reflects that manager's data at that moment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSStoreDataManager : MonoBehaviour {

	private static CSStoreDataManager s_Instance;
	
	private Dictionary<string, CSStore>	m_AllData;

	public static CSStoreDataManager Instance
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
		CSLoadingText.LoadTextFile("Store", "Data", CSLoadingText.FileSeparateType.TAB, true, this.ParseData);
	}

	private void ParseData(ArrayList TextData)
	{
		m_AllData = new Dictionary<string, CSStore>();

		CSStore	Data;

		// Row 0 is skipped, and a repeated store ID makes Dictionary.Add throw.
		for(int i = 1; i < TextData.Count; ++i)
		{
			string[]	Items = TextData[i] as string[];
			Data		= new CSStore();
			Data.m_ID			= CSCommonFunctionScript.GetStringData(Items, 0);
			Data.m_BaseID		= CSCommonFunctionScript.GetStringData(Items, 1);
			Data.m_Amount		= CSCommonFunctionScript.GetIntData(Items, 2);
			Data.m_Cost_G		= CSCommonFunctionScript.GetIntData(Items, 3);
			Data.m_Cost_S		= CSCommonFunctionScript.GetIntData(Items, 4);
			Data.m_Type			= (CSStoreType)CSCommonFunctionScript.GetIntData(Items, 5);
			Data.m_PicName_N	= CSCommonFunctionScript.GetStringData(Items, 6);
			Data.m_PicName_B	= CSCommonFunctionScript.GetStringData(Items, 7);

			Data.m_Item = CSItemManager.Instance.GetDataByID(Data.m_BaseID);

			m_AllData.Add(Data.m_ID, Data);			
		}
	}

	public Dictionary<string, CSStore> GetAllData()
	{
		// Returns the live dictionary, which is null until ParseData has run.
		return m_AllData;
	}

	public CSStore	GetDataByID(string ID)
	{
		if(m_AllData.ContainsKey(ID) == false)
		{
			return null;
		}
		
		return m_AllData[ID];
	}

	public	bool	CheckItemIsInStore(string ID)
	{
		// Linear scan on m_BaseID, so several store entries may sell the same item and any one of
		// them gives true.
		foreach (KeyValuePair<string, CSStore> Data in m_AllData)
		{
			if(Data.Value.m_BaseID == ID)
			{
				return true;
			}
		}
		return false;
	}

	public ArrayList GetAllDataByType(CSStoreType Type)
	{
		ArrayList output = new ArrayList();
		// Collects entries whose type equals the given tab into a new list.
		foreach(KeyValuePair<string, CSStore> Data in m_AllData)
		{
			if(Data.Value.m_Type == Type )
			{
				output.Add(Data.Value);
			}
		}
		return output;
	}
} 
