/*
 * Loads the Text table into a list of CSTextData, one per row after the first, and looks entries
 * up by text ID. Init starts the load, LoadWeaponDataComplete passes the rows to ParseWeaponData,
 * and the singleton Instance is set in Awake.
 */
using UnityEngine;
using System.Collections;

public class CSTextDataManager : MonoBehaviour {

	private static CSTextDataManager s_Instance;

	public static CSTextDataManager Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public ArrayList	m_TextData = new ArrayList();

	void Awake()
	{
		s_Instance = this;
	}

	public void Init()
	{
		CSLoadingText.LoadTextFile("Text", "Data", CSLoadingText.FileSeparateType.TAB, true, this.LoadWeaponDataComplete);
	}

	protected void	LoadWeaponDataComplete(ArrayList array)
	{
		ParseWeaponData(array);
	}

	/// <summary>
	/// Column indices of the Text table, in file order.
	/// </summary>
	public enum LoadTextDataType
	{
		TEXTID = 0,
		TEXTCONTETNTTAIWAN,
		TEXTCONTETNTENGLISH,
		TEXTCONTETNTCHINA,
		IMAGENUM,
	}

	protected void ParseWeaponData(ArrayList array)
	{
		// IsFirst skips row 0 of the table.
		bool	IsFirst = true;

		foreach(string[] items in array)
		{
			if(IsFirst)
			{
				IsFirst = false;
			}
			else
			{
				CSTextData	TextData = new CSTextData();
				
				TextData.m_TextID = CSCommonFunctionScript.GetStringData(items, (int)LoadTextDataType.TEXTID);
				TextData.m_TextContent_Taiwan = CSCommonFunctionScript.GetStringData(items, (int)LoadTextDataType.TEXTCONTETNTTAIWAN);
				// Literal backslash-n pairs become real line breaks in each language column.
				TextData.m_TextContent_Taiwan = TextData.m_TextContent_Taiwan.Replace("\\n", "\n");
				TextData.m_TextContent_English = CSCommonFunctionScript.GetStringData(items, (int)LoadTextDataType.TEXTCONTETNTENGLISH);
				TextData.m_TextContent_English = TextData.m_TextContent_English.Replace("\\n", "\n");
				TextData.m_TextContent_China = CSCommonFunctionScript.GetStringData(items, (int)LoadTextDataType.TEXTCONTETNTCHINA);
				TextData.m_TextContent_China = TextData.m_TextContent_China.Replace("\\n", "\n");
				TextData.m_ImageNumber = CSCommonFunctionScript.GetIntData(items, (int)LoadTextDataType.IMAGENUM);
				m_TextData.Add(TextData);
			}
		}
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public	ArrayList	GetAllData()
	{
		return m_TextData;
	}

	public CSTextData GetDataByID(string Textid)
	{
		if(null == m_TextData)
		{
			return null;
		}
		// Linear search: with duplicate IDs the earliest row wins, and an unknown ID gives null.
		for (int i=0; i<m_TextData.Count; i++)
		{
			CSTextData data = (CSTextData) m_TextData[i];
			if(data.m_TextID.Equals(Textid))
			{
				return data;
			}

		}
		
		
		return null;
	}
}
