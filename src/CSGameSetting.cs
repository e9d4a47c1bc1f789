/*
 * Holds game-wide settings read from row 1 of the tab-separated Setting table; other rows are
 * ignored. The component is exposed through a static Instance set in Awake, and Init starts the
 * load that LoadDataOK completes by overwriting the defaults below.
 */
using UnityEngine;
using System.Collections;

public class CSGameSetting : MonoBehaviour {

	public int m_MaxSlotPointValue = 5;
	public int m_SlotRestorePointTime = 30*60;
	public ArrayList m_Bound= new ArrayList();
	
	
	public float m_ScoreToCoinRatio_N = 0;
	public float m_ScoreToCoinRatio_L = 0;
	public int m_MaxHP = 0;
	
	protected static CSGameSetting s_Instance;
	
	public static CSGameSetting Instance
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
		CSLoadingText.LoadTextFile("Setting", "Data", CSLoadingText.FileSeparateType.TAB, true, this.LoadDataOK);
	}

	private void LoadDataOK(ArrayList TextData)
	{
		string[]	Items = TextData[1] as string[];

		// Column 0 is scaled by 60, so 30 in the table gives 1800, the same as the default.
		m_SlotRestorePointTime	= CSCommonFunctionScript.GetIntData(Items, 0) * 60;
		m_MaxSlotPointValue		= CSCommonFunctionScript.GetIntData(Items, 1);

		// m_Bound gets columns 8, 9 and 10, appended in that order.
		m_Bound.Add(CSCommonFunctionScript.GetIntData(Items, 8));
		m_Bound.Add(CSCommonFunctionScript.GetIntData(Items, 9));
		m_Bound.Add(CSCommonFunctionScript.GetIntData(Items, 10));
		
		m_MaxHP					= CSCommonFunctionScript.GetIntData(Items, 19);
		
		m_ScoreToCoinRatio_N = CSCommonFunctionScript.GetFloatData(Items, 20);
		
		m_ScoreToCoinRatio_L = CSCommonFunctionScript.GetFloatData(Items, 20);
	}
}
