/*
 * Parses tab-separated text into CSStringData rows, one per line. The first column is the id and
 * the remaining columns are the contents.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSStringData
{
    public string m_id;
    public string[] m_content;

    /// <summary>
    /// For the row "TITLE\tA\tB\tC", the id is "TITLE" and m_content is {A, B, C}. A row with a
    /// single column gets an empty content array.
    /// </summary>
    public CSStringData(string[] contents)
    {
        int Length = contents.Length;
        m_content = new string[Length - 1];
        for (int i = 0; i < Length; i++)
        {
            if (i == 0)
            {
                m_id = contents[i];
            }
            else
            {
                m_content[i - 1] = contents[i];
            }
        }
    }
}

public class CSStringTableScript : MonoBehaviour 
{
    public CSStringData[] m_stringDataList;

    public static bool IsDigits(string str)
    {
        // Returns true only for a non-empty string made entirely of the ASCII digits 0 to 9.
        if (string.IsNullOrEmpty(str) || str.Length == 0)
        {
            return false;
        }
        foreach (char c in str)
        {
            if (c < '0' || c > '9')
                return false;
        }
        return true;
    }


    public void LoadTable(string sourceData)
    {
        char[] RowSplit = { '\n' };
        char[] ColumnSplit = { '\t' };
        string[] Rows = sourceData.Split(RowSplit);
        List<CSStringData> rDataList = new List<CSStringData>();
        foreach (string item in Rows)
        {
            // The first empty line ends parsing, so any rows after a blank line are ignored. Split
            // does not remove '\r', so CRLF text keeps it at the end of each row's last column.
            if (string.IsNullOrEmpty(item)) break;

            string[] ColumnDatas = item.Split(ColumnSplit);
            rDataList.Add(new CSStringData(ColumnDatas));
        }
        m_stringDataList = rDataList.ToArray();

    }

    void OnDestroy()
    {
        m_stringDataList = null;
    }
}
