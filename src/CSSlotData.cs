/*
 * Holds one slot grid as nested dictionaries mapping X column to Y row to value, created
 * zero-filled at s_Column by s_Row. It also holds a bonus list of s_LineNum entries and a
 * per-column list of winning-cell flags set from outside. The same type stores both line patterns
 * and spin results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSSlotData
{
    public int m_LineID = 0;
    private Dictionary<int, Dictionary<int, int>> m_Data = new Dictionary<int, Dictionary<int, int>>();
    private ArrayList m_LinePosList;
    private ArrayList m_BounsList = new ArrayList();

    /// <summary>
    /// Outer keys (X) run to s_Column and inner keys (Y) to s_Row.
    /// </summary>
    public CSSlotData()
    {
        for(int _X = 1; _X <= CSSlotScript.s_Column; _X++)
        {
            Dictionary<int, int> _XList = new Dictionary<int, int>();
            for(int _Y = 1; _Y <= CSSlotScript.s_Row; _Y++)
            {
                _XList.Add(_Y, 0);
            }
            m_Data.Add(_X, _XList);
        }

        for(int _Index = 0; _Index < CSSlotAlgorithm.s_LineNum; _Index++)
        {
            m_BounsList.Add(0);
        }
    }

    /// <summary>
    /// Returns the whole column dictionary for X = Line, or null for a column that was not created.
    /// </summary>
    public Dictionary<int, int> GetLineData(int Line)
    {
        if(!m_Data.ContainsKey(Line))
            return null;

        return m_Data[Line];
    }

    /// <summary>
    /// Writes columns 1 to 5 of row Line; any column beyond s_Column is skipped by SetData.
    /// </summary>
    public void SetLineData(int Line, int Data1, int Data2, int Data3, int Data4, int Data5)
    {
        SetData(1, Line, Data1);
        SetData(2, Line, Data2);
        SetData(3, Line, Data3);
        SetData(4, Line, Data4);
        SetData(5, Line, Data5);
    }

    /// <summary>
    /// Reads column Line across rows 1 to s_Row, as strings.
    /// </summary>
    public ArrayList GatLineData(int Line)
    {
        ArrayList _LineData = new ArrayList();
        for(int Y = 1; Y <= CSSlotScript.s_Row; Y++)
        {
            int _Data = GetData(Line, Y);
            _LineData.Add(_Data.ToString());
        }
        return _LineData;
    }


    public void SetData(int X, int Y, int Value)
    {


        // An unknown column is ignored here and reads as 0 in GetData; an unknown row is added by
        // this indexer but makes GetData throw.
        if(!m_Data.ContainsKey(X))
            return;

        Dictionary<int, int> _XList = m_Data[X];
        
        _XList[Y] = Value;
    }

    public int GetData(int X, int Y)
    {

        if(!m_Data.ContainsKey(X))
            return 0;

        Dictionary<int, int> _XList = m_Data[X];
        return _XList[Y];
    }

    public void SetLinePosList(ArrayList _Data)
    {
        m_LinePosList = _Data;
    }

    /// <summary>
    /// The index is the 0-based column; the list stays null until SetLinePosList runs.
    /// </summary>
    public ArrayList GetLinePosList(int _Index)
    {
        return m_LinePosList[_Index] as ArrayList;
    }

    public void SetBouns(int Index, int Bouns)
    {
        m_BounsList[Index] = Bouns;
    }

    public int GetBouns(int Index)
    {
        return int.Parse(m_BounsList[Index].ToString());
    }
}
