/*
 * Loads the Slot table. Row 1 lists item-package IDs by column, and each later row defines a slot
 * with positive weights in those columns. ParseData first resolves the header packages through
 * CSItemManager, then builds a CSSlot per row, pairing each weight with the package of the same
 * column. The lookups read the resulting dictionary, which exists only after ParseData has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSSlotDataManager : MonoBehaviour {

	private static CSSlotDataManager s_Instance;
	
	private Dictionary<string, CSSlot>	m_AllData;

	public ArrayList m_ItemPackageArray = new ArrayList();

	public static CSSlotDataManager Instance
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
		CSLoadingText.LoadTextFile("Slot", "Data", CSLoadingText.FileSeparateType.TAB, true, this.ParseData);
	}

	private void ParseData(ArrayList TextData)
	{
		m_AllData = new Dictionary<string, CSSlot>();

		string[]	Items = TextData[1] as string[];
		CSItemPackage itemPackage = null;

		// Every column of row 1 is added, including nulls for unknown IDs, so list index j matches
		// column j of the slot rows.
		foreach(string id in Items)
		{
			itemPackage = CSItemManager.Instance.GetPackageDataByID(id);
			m_ItemPackageArray.Add(itemPackage);
			
			if(itemPackage == null)
			{
				CSLog.Instance.ShowLog("ItemPackage " + id.ToString() + " not found" );
			}
		}

		CSSlot	Data;

		// Slot rows start at row 2; columns 0 to 3 are fixed fields and weights start at column 4.
		for(int i = 2; i < TextData.Count; ++i)
		{
			Items		= TextData[i] as string[];
			Data		= new CSSlot();
			Data.m_ID	= CSCommonFunctionScript.GetStringData(Items, 0);
			Data.m_Name = CSCommonFunctionScript.GetStringData(Items, 1);
			Data.m_Type	= (CSSlot.CSSlotType)CSCommonFunctionScript.GetIntData(Items, 2);
			Data.m_Cost	= CSCommonFunctionScript.GetIntData(Items, 3);
			
			for(int j = 4; j < Items.Length; ++j)
			{
				int persent = CSCommonFunctionScript.GetIntData(Items, j);
				if(persent > 0)
				{
					// A weight whose package was not found is left out with it, so the three lists
					// stay side by side.
					itemPackage = m_ItemPackageArray[j] as CSItemPackage;
					if(itemPackage != null)
					{
						Data.m_PersentsArray.Add(persent);
						Data.m_ItemPackageArray.Add(itemPackage);
						Data.m_ItemArray.Add(itemPackage.m_Item.m_ID);
					}
				}
			}

			m_AllData.Add(Data.m_ID, Data);			
		}
	}

	public CSSlot	GetDataByID(string ID)
	{
		if(m_AllData.ContainsKey(ID) == false)
		{
			return null;
		}
		
		return m_AllData[ID];
	}

	public ArrayList	GetDataByType(CSSlot.CSSlotType Type)
	{
		ArrayList	Temp = new ArrayList();
		
		foreach(KeyValuePair<string, CSSlot> Data in m_AllData)
		{
			// This is an exact match on the enum value, so a slot typed 3 matches neither Gold nor
			// Mission.
			if(Data.Value.m_Type == Type)
			{
				Temp.Add(Data.Value);
			}
		}
		
		return Temp;
	}

	public ArrayList GetItemPackageDataByID(string ID)
	{
		if(GetDataByID(ID) == null)
		{
			return null;
		}

		// Returns the slot's own list, not a copy, unlike GetItemDataByID.
		return m_AllData[ID].m_ItemPackageArray;
	}

	public ArrayList GetItemDataByID(string ID)
	{
		if(GetDataByID(ID) == null)
		{
			return null;
		}

		ArrayList Temp = new ArrayList();
		foreach(string itemID in m_AllData[ID].m_ItemArray)
		{
			Temp.Add(itemID);
		}
		return Temp;
	}
}
