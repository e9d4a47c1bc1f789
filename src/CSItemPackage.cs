/*
 * Holds an item stack: its ids, amount, picture name and item definition.
 */
using UnityEngine;

public class CSItemPackage
{
    public string m_ID;
	public  string m_BaseID;
	public int		m_Amount;

	
	public string m_PicName;
	public CSItem m_Item;
}
