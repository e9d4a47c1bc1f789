/*
 * Builds the outcome of one slot spin. GetRandData draws one to three prize entries for a slot,
 * each with a random bonus level and a scaled amount. GetResultData writes each prize's item id
 * along a payline taken from the five fixed patterns made in Awake, records the prize cells
 * through SaveLinePos, then fills every other cell with random item ids from the slot. Grids use
 * 1-based X columns and Y rows, and 0 marks an empty cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSSlotAlgorithm : MonoBehaviour 
{

    /// <summary>
    /// Keyed by line id 1 to 5; each pattern holds 1 on the cells the line crosses and 0 elsewhere.
    /// </summary>
    public Dictionary<int, CSSlotData> m_AllLaBarData = new Dictionary<int, CSSlotData>();

    public static int s_LineNum = 5;

	// Use this for initialization
	void Awake () 
    {
        CreateLineData();
	}

    void CreateLineData()
    {
        CSSlotData _SlotData = null;

        // line 1
        _SlotData = new CSSlotData();
        _SlotData.m_LineID = 1;
        _SlotData.SetLineData(3, 1, 1, 1, 1, 1);
        _SlotData.SetLineData(2, 0, 0, 0, 0, 0);
        _SlotData.SetLineData(1, 0, 0, 0, 0, 0);
        m_AllLaBarData.Add(_SlotData.m_LineID, _SlotData);

        // line 2
        _SlotData = new CSSlotData();
        _SlotData.m_LineID = 2;
        _SlotData.SetLineData(3, 0, 0, 0, 0, 0);
        _SlotData.SetLineData(2, 1, 1, 1, 1, 1);
        _SlotData.SetLineData(1, 0, 0, 0, 0, 0);
        m_AllLaBarData.Add(_SlotData.m_LineID, _SlotData);

        // line 3
        _SlotData = new CSSlotData();
        _SlotData.m_LineID = 3;
        _SlotData.SetLineData(3, 0, 0, 0, 0, 0);
        _SlotData.SetLineData(2, 0, 0, 0, 0, 0);
        _SlotData.SetLineData(1, 1, 1, 1, 1, 1);
        m_AllLaBarData.Add(_SlotData.m_LineID, _SlotData);

        // line 4
        _SlotData = new CSSlotData();
        _SlotData.m_LineID = 4;
        _SlotData.SetLineData(3, 0, 0, 0, 1, 1);
        _SlotData.SetLineData(2, 0, 0, 1, 0, 0);
        _SlotData.SetLineData(1, 1, 1, 0, 0, 0);
        m_AllLaBarData.Add(_SlotData.m_LineID, _SlotData);

        // line 5
        _SlotData = new CSSlotData();
        _SlotData.m_LineID = 5;
        _SlotData.SetLineData(3, 1, 1, 0, 0, 0);
        _SlotData.SetLineData(2, 0, 0, 1, 0, 0);
        _SlotData.SetLineData(1, 0, 0, 0, 1, 1);
        m_AllLaBarData.Add(_SlotData.m_LineID, _SlotData);
    }

    void RandData(int _Index, ArrayList _ItemList, ArrayList _Data)
    {
        CSItemPackage _ItemPackage = _ItemList[_Index] as CSItemPackage;

        // The bonus level is 1, 2 or 3 because the upper bound is exclusive, and it picks the
        // matching m_Bound entry; the count is the package amount times that value.
        int _RandBouns = Random.Range(1, 4);
        int _BounsValue = int.Parse(CSGameSetting.Instance.m_Bound[_RandBouns - 1].ToString());

        Hashtable _Hashtable = new Hashtable();
        _Hashtable.Add("itemid", _ItemPackage.m_Item.m_ID);
        _Hashtable.Add("bouns", _RandBouns);
        _Hashtable.Add("count", _ItemPackage.m_Amount * _BounsValue);
        _Data.Add(_Hashtable);
    }

    public ArrayList GetRandData(string SlotID)
    {
        ArrayList _ItemList = CSSlotDataManager.Instance.GetItemPackageDataByID(SlotID);
        ArrayList _Data = new ArrayList();
        
        // One to three prizes; RandData reads packages 0, 1 and 2 in turn, so the slot needs at
        // least that many packages.
        int _ItemConut = Random.Range(1, 4);
        if(_ItemConut >= 1)
            RandData(0, _ItemList, _Data);
        if(_ItemConut >= 2)
            RandData(1, _ItemList, _Data);
        if(_ItemConut >= 3)
            RandData(2, _ItemList, _Data);

        return _Data;
    }

    void ShowData(CSSlotData LaBarData)
    {
        for(int Y = 1; Y <= CSSlotScript.s_Row; Y++)
        {
            string _RowData = Y.ToString() + " ";
            for(int X = 1; X <= CSSlotScript.s_Column; X++)
            {
                _RowData = _RowData + LaBarData.GetData(X, Y).ToString() + " ";
            }
        }
    }
 
    CSSlotData GetLineData(int Line)
    {
        return m_AllLaBarData[Line];
    }

    ArrayList ProduceLineDataByCount(int Count)
    {
        ArrayList _Data = new ArrayList();

        if(Count == 1)
        {
            int _Line = Random.Range(1, 6);
            _Data.Add(GetLineData(_Line));
        }
        else if(Count == 2)
        {
            int _RandLine = Random.Range(1, 4);

            for(int _Line = 1; _Line <= 3; _Line++)
            {
                if(_Line == _RandLine)
                    continue;

                _Data.Add(GetLineData(_Line));
            }

        }
        else if(Count == 3)
        {
            for(int _Line = 1; _Line <= 3; _Line++)
            {
                _Data.Add(GetLineData(_Line));
            }
        }

        return _Data;
    }

    public CSSlotData GetResultData(ArrayList Data, string SlotID)
    {
        ArrayList _LineDataList = ProduceLineDataByCount(Data.Count);
        ArrayList _ItemIDList = CSSlotDataManager.Instance.GetItemDataByID(SlotID);
        CSSlotData _Result = new CSSlotData();
        for(int _Index = 0; _Index < Data.Count; _Index++)
        {
            Hashtable _Hashtable = Data[_Index] as Hashtable;
            string _ItemID = _Hashtable["itemid"].ToString();
            int _Bouns = int.Parse(_Hashtable["bouns"].ToString());

            // remove item id
            for(int _IDIndex = 0; _IDIndex < _ItemIDList.Count; _IDIndex++)
            {
                string _ID = _ItemIDList[_IDIndex] as string;
                if(_ID == _ItemID)
                {
                    _ItemIDList.RemoveAt(_IDIndex);
                    break;
                }
            }

            CSSlotData _LineData = _LineDataList[_Index] as CSSlotData;
            // The bonus is stored at line id minus 1, matching the 0 to 4 range of the five-entry
            // bonus list.
            _Result.SetBouns(_LineData.m_LineID - 1, _Bouns);
            for(int _Y = 1; _Y <= CSSlotScript.s_Row; _Y++)
            {
                for(int _X = 1; _X <= 2 + _Bouns; _X++)
                {
                    int _Mark = _LineData.GetData(_X, _Y);

                    if(_Mark == 1)
                    {
                        _Result.SetData(_X, _Y, int.Parse(_ItemID));
                    }
                }
            }
        }

        // Must run before the fill below, while only prize cells are nonzero; after the fill every
        // cell would count as a line position.
        SaveLinePos(_Result);

        // Doubles the pool by appending each remaining id once; the count is read first so the
        // loop does not run over the ids it adds.
        int _ListCount = _ItemIDList.Count;
        for(int _Index = 0; _Index < _ListCount; _Index++)
        {
            string _ID = _ItemIDList[_Index] as string;
            _ItemIDList.Add(_ID);
        }

        for(int _Y = 1; _Y <= CSSlotScript.s_Row; _Y++)
        {
            for(int _X = 1; _X <= CSSlotScript.s_Column; _X++)
            {
                int _CellData = _Result.GetData(_X, _Y);
                if(_CellData == 0)
                {
                    // Draws without replacement, so the doubled pool needs at least one id per
                    // empty cell, and an empty pool makes the index fail.
                    int _Index = Random.Range(0, _ItemIDList.Count);
                    string _ID = _ItemIDList[_Index] as string;
                    _ItemIDList.RemoveAt(_Index);

                    _Result.SetData(_X, _Y, int.Parse(_ID));
                }
            }
        }

        ShowData(_Result);

        return _Result;
    }

    /// <summary>
    /// Produces a per-column list of per-row flags, set to 1 where the cell holds an item and
    /// indexed from 0 by X - 1 and Y - 1.
    /// </summary>
    public void SaveLinePos(CSSlotData _SlotData)
    {
        ArrayList _LinePosList = new ArrayList();
        for(int _X = 1; _X <= CSSlotScript.s_Column; _X++)
        {
            ArrayList _PosList = new ArrayList();
            for(int _Y = 1; _Y <= CSSlotScript.s_Row; _Y++)
            {
                _PosList.Add(0);
            }
            _LinePosList.Add(_PosList);
        }

        for(int _X = 1; _X <= CSSlotScript.s_Column; _X++)
        {
            for(int _Y = 1; _Y <= CSSlotScript.s_Row; _Y++)
            {
                int _Data = _SlotData.GetData(_X, _Y);
                if(_Data > 0)
                {
                    ArrayList _PosList = _LinePosList[_X - 1] as ArrayList;
                    _PosList[_Y - 1] = 1;
                }
            }
        }

        _SlotData.SetLinePosList(_LinePosList);
    }
}
