/*
 * Loads the item table and then the item package table from tab-separated text through
 * CSLoadingText, keeping each in a dictionary keyed by its ID column. The load runs as a chain of
 * callbacks. Init requests the item file, ParseData fills m_AllData and only then requests the
 * package file, and ParsePackageData links each package to its item before calling
 * CSSlotDataManager.Instance.Init. Lookups and amount setters read these dictionaries, so they
 * depend on that chain having finished. Coin and slot point amounts are also written to
 * CSPlayerData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CSItemManager : MonoBehaviour
{
    private static CSItemManager s_Instance = null;

    /// <summary>
    /// Item rows keyed by their ID column; null until ParseData runs.
    /// </summary>
    private Dictionary<String, CSItem> m_AllData = null;
    private Dictionary<String, CSItemPackage> m_AllPackageData = null;
    public static CSItemManager Instance
    {
        get
        {
            return CSItemManager.s_Instance;
        }
    }

    void Awake()
    {
        s_Instance = this;
    }

    public void Init()
    {
        CSLoadingText.LoadTextFile(
                                    "Item",
                                    "Data",
                                    CSLoadingText.FileSeparateType.TAB,
                                    true,
                                    ParseData);
    }

    void ParseData(ArrayList TextData)
    {
        m_AllData = new Dictionary<String, CSItem>();

        // Index 0 is skipped, so the first row of the file is never read as an item.
        for (int i = 1; i < TextData.Count; i++)
        {
            String[] Data = TextData[i] as String[];
            CSItem element = new CSItem();

            element.m_ID = Data.GetStringData(0);
            element.m_PicName = Data.GetStringData(1);
            element.m_Type = (ITEM_TYPE)Data.GetIntData(2);
            element.m_SubType = Data.GetStringData(3);


            //=== Name
            element.m_NameData.Add(Data.GetStringData(4));
            // Each column pair (4,5), (6,7) and (8,9) adds one entry to both lists, so name and
            // description entries stay index-aligned.
            element.m_DescribeData.Add(Data.GetStringData(5));

            element.m_NameData.Add(Data.GetStringData(6));
            element.m_DescribeData.Add(Data.GetStringData(7));

            element.m_NameData.Add(Data.GetStringData(8));
            element.m_DescribeData.Add(Data.GetStringData(9));

            element.m_GrowType = Data.GetIntData(10);
            element.m_Icon = Data.GetStringData(11);
            element.m_Value = Data.GetFloatData(12);

            // Dictionary.Add throws ArgumentException if two rows share an ID.
            m_AllData.Add(element.m_ID, element);
        }

        CSLoadingText.LoadTextFile(
                                "ItemPackage",
                                "Data",
                                CSLoadingText.FileSeparateType.TAB,
                                true,
                                ParsePackageData);
    }

    void ParsePackageData(ArrayList TextData)
    {
        m_AllPackageData = new Dictionary<string, CSItemPackage>();

        for (int i = 1; i < TextData.Count; i++)
        {
            String[] Data = TextData[i] as String[];
            CSItemPackage element = new CSItemPackage();

            element.m_ID = Data.GetStringData(0);
            element.m_BaseID = Data.GetStringData(1);
            element.m_Amount = Data.GetIntData(2);
            element.m_PicName = Data.GetStringData(3);

            // m_Item is null when m_BaseID is not an ID in the item table.
            element.m_Item = GetDataByID(element.m_BaseID);
            m_AllPackageData.Add(element.m_ID, element);
        }

        CSSlotDataManager.Instance.Init();
    }


    public Dictionary<String, CSItem> GetAllData()
    {
        return m_AllData;
    }

    public CSItem GetDataByID(String ID)
    {
        if (!m_AllData.ContainsKey(ID))
            return null;
        return m_AllData[ID];
    }

    /// <summary>
    /// Stores Amount as the new count and returns the change. For COIN the change is measured
    /// against CSPlayerData.Coin: with 300 coins and Amount 500 it returns 200 and sets Coin to
    /// 500. SLOT_POINT works the same way with Ticket, and other types measure against
    /// m_NowUserAmount. An unknown ID changes nothing and returns 0.
    /// </summary>
    public int SetItemAmount(String ID, int Amount)
    {
        int AddAamount = 0;
        CSItem item = GetDataByID(ID);
        if (item != null)
        {
            if(item.m_Type == ITEM_TYPE.COIN)
            {
                AddAamount = Amount - CSPlayerData.Instance.Coin;
                CSPlayerData.Instance.Coin = Amount;
            }
            else if(item.m_Type == ITEM_TYPE.SLOT_POINT)
            {
                AddAamount = Amount - CSPlayerData.Instance.Ticket;
                CSPlayerData.Instance.Ticket = Amount;
            }
            else
            {
                AddAamount = Amount - item.m_NowUserAmount;    
            }
            
            item.m_NowUserAmount = Amount;
        }

        return AddAamount;
    }

    /// <summary>
    /// Adds only to m_NowUserAmount and leaves CSPlayerData alone, even for COIN or SLOT_POINT. A
    /// negative Amount subtracts, and an unknown ID is ignored.
    /// </summary>
    public void SetItemAddAmount(String ID, int Amount)
    {
        CSItem item = GetDataByID(ID);
        if (item != null)
        {
            item.m_NowUserAmount += Amount;
        }
    }

    /// <summary>
    /// Builds a new list on each call in the dictionary's enumeration order; the list is empty when
    /// no item has the type.
    /// </summary>
    public ArrayList GetAllDataByType(ITEM_TYPE Type)
    {
        ArrayList AllList = new ArrayList();
        foreach (KeyValuePair<String, CSItem> pair in m_AllData)
        {
            if (pair.Value.m_Type == Type)
                AllList.Add(pair.Value);
        }

        return AllList;
    }

    public Dictionary<String, CSItemPackage> GetAllPackageData()
    {
        return m_AllPackageData;
    }

    public CSItemPackage GetPackageDataByID(String ID)
    {
        if (!m_AllPackageData.ContainsKey(ID))
            return null;
        return m_AllPackageData[ID];
    }

    //=== By item type
    public Dictionary<String, CSItemPackage> GetAllPackageDataByType(ITEM_TYPE Type)
    {
        Dictionary<String, CSItemPackage> AllPackageData = new Dictionary<string, CSItemPackage>();
        foreach (KeyValuePair<String, CSItemPackage> pair in m_AllPackageData)
        {       
            // Filters on the linked item's type, because package rows carry no type column of
            // their own.
            if (pair.Value.m_Item.m_Type == Type)
                AllPackageData.Add(pair.Key, pair.Value);
        }

        return AllPackageData;
    }

    /// <summary>
    /// Returns the first item in enumeration order whose type matches and whose m_GrowType equals
    /// Ability, or null if none matches.
    /// </summary>
    public CSItem GetItemByType(ITEM_TYPE ItemType, int Ability)
    {
        foreach (KeyValuePair<String, CSItem> pair in m_AllData)
        {
            CSItem item = pair.Value;
            if (item.m_Type == ItemType && item.m_GrowType == Ability)
            {
                return item;
            }
        }

        return null;
    }

}
