/*
 * Plain record for one slot row: ID, name, type, cost, a fail percentage and three parallel lists
 * of weights, item packages and item IDs.
 */
using UnityEngine;
using System.Collections;

public class CSSlot
{
	public string	m_ID;
	public string	m_Name;
	public CSSlotType	m_Type;
	public int		m_Cost;
	public int		m_FailPersent;

	public ArrayList m_PersentsArray = new ArrayList();
	public ArrayList	m_ItemPackageArray = new ArrayList();
	public ArrayList	m_ItemArray = new ArrayList();

	public enum	CSSlotType
	{
		Gold	=	1,
		Mission = 2,
		Die = 4,
	}
}
