/*
 * Defines item data types. CSItemData pairs an id and a count with a CSItem definition. CSItem
 * looks up its display name and description in the string table on every read instead of storing
 * them.
 */
using UnityEngine;
using System.Collections;

public class CSItemData
{
	public string m_ID;
	public int m_Count;
	public CSItem m_Item;

}

public class CSItem
{
	
	//itemID
    public string m_ID;
	public  string m_PicName;
	public  ITEM_TYPE m_Type;
	public  string m_SubType;
	public int	 m_GrowType;
	public  int m_NowUserAmount;
	public  bool m_Equiping;
	
	public  float	m_Value;
	
	public  string m_Icon;

	public  ArrayList m_NameData = new ArrayList();
	public  ArrayList m_DescribeData = new ArrayList();


	public string m_Name
	{
		get
		{
			return CSStringTableManagerScript.Instance.GetString(m_NameData);
		}
	}

	public string m_Describe
	{
		get
		{
			return CSStringTableManagerScript.Instance.GetString(m_DescribeData); 
		}
	}
}

/// <summary>
/// Item table column 2; ITEM, ACHIEVEMENT and WEAPON_STUFF match CSItemPanelManager.ITEMTYPE.
/// </summary>
public enum ITEM_TYPE
{
	COIN = 1,
	SLOT_POINT = 2,
	ITEM = 3,
	ACHIEVEMENT = 5,
	WEAPON_STUFF = 6,
}
