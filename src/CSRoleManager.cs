/*
 * Builds one CSRole per data row of the tab-separated Role table and keeps them in a dictionary
 * keyed by role ID. The singleton Instance is set in Awake, Init starts the load and ParseData
 * fills the dictionary. After that, lookups by ID or by row index and SetData for current stats
 * all work on the same shared CSRole objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSRoleManager : MonoBehaviour {

	private static CSRoleManager s_Instance;

	private Dictionary<string, CSRole>	m_AllData = new Dictionary<string, CSRole>();


	public static CSRoleManager Instance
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
		CSLoadingText.LoadTextFile("Role", "Data", CSLoadingText.FileSeparateType.TAB, true, this.ParseData);
	}

	private void ParseData(ArrayList TextData)
	{
		string[]	Items;
		CSRole		Role;

		// Row 0 is skipped, and m_Index is the row number, so the first role gets 1. A repeated ID
		// makes Dictionary.Add throw.
		for(int i = 1; i < TextData.Count; ++i)
		{
			Items = TextData[i] as string[];
			Role = new CSRole();
			Role.m_Index				= i;
			Role.m_ID					= CSCommonFunctionScript.GetStringData(Items, 0);
			Role.m_Name					= CSCommonFunctionScript.GetStringData(Items, 1);
			Role.m_PicName				= CSCommonFunctionScript.GetStringData(Items, 2);
			Role.m_ModelName			= CSCommonFunctionScript.GetStringData(Items, 3);
			Role.m_STR_Base				= CSCommonFunctionScript.GetIntData(Items, 4);
			Role.m_STR_Max				= CSCommonFunctionScript.GetIntData(Items, 5);
			Role.m_STR_GrowValue		= CSCommonFunctionScript.GetIntData(Items, 6);
			Role.m_STR_ConverRate		= CSCommonFunctionScript.GetFloatData(Items, 7);
			Role.m_VIT_Base				= CSCommonFunctionScript.GetIntData(Items, 8);
			Role.m_VIT_Max				= CSCommonFunctionScript.GetIntData(Items, 9);
			Role.m_VIT_GrowValue		= CSCommonFunctionScript.GetIntData(Items, 10);
			Role.m_VIT_ConverRate		= CSCommonFunctionScript.GetFloatData(Items, 11);
			Role.m_HIT_Base				= CSCommonFunctionScript.GetIntData(Items, 12);
			Role.m_HIT_Max				= CSCommonFunctionScript.GetIntData(Items, 13);
			Role.m_HIT_GrowValue		= CSCommonFunctionScript.GetIntData(Items, 14);
			Role.m_HIT_ConverRate		= CSCommonFunctionScript.GetFloatData(Items, 15);
			Role.m_SPEED_Base			= CSCommonFunctionScript.GetIntData(Items, 16);
			Role.m_SPEED_Max			= CSCommonFunctionScript.GetIntData(Items, 17);
			Role.m_SPEED_GrowValue		= CSCommonFunctionScript.GetIntData(Items, 18);
			Role.m_SPEED_ConverRate		= CSCommonFunctionScript.GetFloatData(Items, 19);
			// m_Color is a field, so its components can be set in place. Color columns hold 0 to
			// 255, so 255 becomes 1 and 128 about 0.502.
			Role.m_Color.r				= CSCommonFunctionScript.GetIntData(Items,20) / 255f;
			Role.m_Color.g				= CSCommonFunctionScript.GetIntData(Items,21) / 255f;
			Role.m_Color.b				= CSCommonFunctionScript.GetIntData(Items,22) / 255f;
			Role.m_Color.a				= 1f;

			string content = CSCommonFunctionScript.GetStringData(Items,23);
			// Literal backslash-n pairs in the table become real line breaks. The list ends up
			// holding columns 23, 25 and 24, in that order.
			Role.m_IntroductionData.Add(content.Replace("\\n", "\n"));
			content = CSCommonFunctionScript.GetStringData(Items,25);
			Role.m_IntroductionData.Add(content.Replace("\\n", "\n"));
			content = CSCommonFunctionScript.GetStringData(Items,24);
			Role.m_IntroductionData.Add(content.Replace("\\n", "\n"));

			// Current stats start at their base values until SetData replaces them.
			Role.m_STR = Role.m_STR_Base;
			Role.m_VIT = Role.m_VIT_Base;
			Role.m_SPEED = Role.m_SPEED_Base;
			Role.m_HIT = Role.m_HIT_Base;

			m_AllData.Add(Role.m_ID, Role);
		}
	}

	public ArrayList	GetAllData()
	{
		ArrayList	Temp = new ArrayList();

		// Order follows the dictionary's enumeration, which .NET does not guarantee to match row
		// order.
		foreach(KeyValuePair<string, CSRole> Data in m_AllData)
		{
			Temp.Add(Data.Value);
		}

		return Temp;
	}

	public CSRole GetDataByID(string ID)
	{
		if(m_AllData.ContainsKey(ID) == false)
		{
			return null;
		}

		return m_AllData[ID];
	}

	/// <summary>
	/// Linear scan matching the 1-based row index stored in ParseData; 0 or an index past the last
	/// row gives null.
	/// </summary>
	public CSRole GetDataByIndex(int index)
	{
		foreach(KeyValuePair<string, CSRole> Data in m_AllData)
		{
			if(Data.Value.m_Index == index)
			{
				return Data.Value;
			}
		}

		return null;
	}

	public void SetData(string ID, int STR, int VIT, int HIT, int SPEED)
	{
		CSRole	Data;

		// The ID must exist: for an unknown ID GetDataByID returns null and the next line throws.
		Data = GetDataByID(ID);
		Data.m_STR		= STR;
		Data.m_VIT		= VIT;
		Data.m_HIT		= HIT;
		Data.m_SPEED	= SPEED;
	}
}
