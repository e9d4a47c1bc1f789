/*
 * Loads a tab-separated IAP table into a list of store item records held by a scene singleton, and
 * looks them up by type, by store product ID or by table item ID. Init starts the load, and
 * ParseData runs as its callback: it fills the list and then starts billing through the IAP
 * manager, so lookups find nothing before that callback has run. The purchase panel, the IAP
 * manager and the billing listener all read these record objects, and the listener changes some of
 * their fields in place.
 */
using UnityEngine;
using System.Collections;

public class CSDataBaseScript : MonoBehaviour {
	
	#region Class
	
	/// <summary>
	/// One row of the IAP table. When the store reports the matching product, the billing listener
	/// overwrites m_ShowName, m_Description and m_Price and sets m_IsFound.
	/// </summary>
	public class MarketItemData
	{
		public string 	m_ItemID;
		public string 	m_ShowName;
		public string 	m_Description;
		public string 	m_Price;
		public string 	m_PriceValue;
		public string 	m_ID;		
		public int 		m_ValueBase;
		public int 		m_ValueMore;
		public IAP_TYPE m_Type;
		public bool     m_IsFound;
	}
	
	#endregion
	
	#region Setup
	
	protected static CSDataBaseScript s_Instance = null;
	/// <summary>
	/// s_Instance is set in Awake. Before that, the getter logs an error but still returns null.
	/// </summary>
	public static CSDataBaseScript Instance
	{ 
		get
		{			
			if (s_Instance == null)
			{
				Debug.LogError("You Must Add This Script To GameObject");	
			}
			
			return s_Instance;
		}
	}	
	
	public void Awake()
	{
		s_Instance = this;
	}
	
	#endregion

	#region Property

    public System.Collections.Generic.List<MarketItemData> m_MarketItemData = new System.Collections.Generic.List<MarketItemData>();

	#endregion
	
	#region Function

    public void Init()
    {
        CSLoadingText.LoadTextFile("IAP", "Data", CSLoadingText.FileSeparateType.TAB, true, ParseData);
    }
		
	void ParseData(System.Collections.ArrayList TextData)
	{
        Debug.Log("ParseIAPData!!!!!!!!!!!!!!");
        MarketItemData _ItemData;
        // Row 0 is skipped as a header. Columns read: 0 is the table item ID, 1 the price, 2 and 3
        // the name and description, 4 and 5 the base and bonus amounts, 7 the type and 8 the store
        // product ID. Column 6 is not read.
        for (int i = 1; i < TextData.Count; i++)//we 1 start
        {
            string[] _RawData = TextData[i] as string[];

            _ItemData = new MarketItemData();
            _ItemData.m_ItemID = CSCommonFunctionScript.GetStringData(_RawData, 0);
            _ItemData.m_Price = CSCommonFunctionScript.GetStringData(_RawData, 1);
            _ItemData.m_ValueBase = CSCommonFunctionScript.GetIntData(_RawData, 4);
            _ItemData.m_ValueMore = CSCommonFunctionScript.GetIntData(_RawData, 5);
            _ItemData.m_Type = (IAP_TYPE)CSCommonFunctionScript.GetIntData(_RawData, 7);
            _ItemData.m_ID = CSCommonFunctionScript.GetStringData(_RawData, 8);
			_ItemData.m_ShowName = CSCommonFunctionScript.GetStringData(_RawData, 2);
			_ItemData.m_Description = CSCommonFunctionScript.GetStringData(_RawData, 3);
            m_MarketItemData.Add(_ItemData);
        }

        // Billing starts only after the list is filled, because its billing-supported callback
        // queries the store with product IDs taken from this list.
        CSIAPManagerScript.Instance.Initialize ();
	}

    /// <summary>
    /// Returns a new ArrayList of matching records in table order, or an empty one when no record
    /// matches.
    /// </summary>
    public ArrayList GetItemByType(IAP_TYPE Type)
    {
        ArrayList _Array = new ArrayList();
        foreach (MarketItemData _Temp in m_MarketItemData)
        {
            if (_Temp.m_Type == Type)
            {
                _Array.Add(_Temp);
            }
        }

        return _Array;
    }
	/// <summary>
	/// Matches the store product ID (column 8) and returns the first hit, or null.
	/// </summary>
	public MarketItemData GetItemByID(string ID)
	{
		foreach (MarketItemData _Temp in m_MarketItemData)
		{
			if(_Temp.m_ID == ID)
			{
				return _Temp;
			}
		} 
		
		return null;
	}

    /// <summary>
    /// Matches the table item ID (column 0) by exact string comparison. A caller passing an int
    /// through ToString must therefore match the text exactly as it is written in the table.
    /// </summary>
    public MarketItemData GetItemByIndex(string Index)
    {
        foreach (MarketItemData _Temp in m_MarketItemData)
        {
            if (_Temp.m_ItemID == Index)
            {
                return _Temp;
            }
        }

        return null;
    }
	#endregion

}

/// <summary>
/// IAP table column 7; the purchase panel opens on 2.
/// </summary>
public enum IAP_TYPE
{
	MyCard = 1,
	Google = 2,
	JoyBomb = 3,
}
