using UnityEngine;

public class CSStore
{
	public	string	m_ID;
	public	string	m_BaseID;
	public	int		m_Amount;
	public	int		m_Cost_G;
	public	int		m_Cost_S;
	public	string	m_PicName_N;
	public	string	m_PicName_B;

	public CSStoreType 	m_Type;

	/// <summary>
	/// Resolved from m_BaseID when the table loads; null when the item manager has no such ID.
	/// </summary>
	public CSItem m_Item = null;

}

/// <summary>
/// Store tab; 0 means no tab chosen, and (int)type - 1 indexes the tab buttons.
/// </summary>
public enum CSStoreType
{
	Ammo = 1,
	Item = 2,
	Repair = 3,
	Capsule = 4,
	Packs = 5,
}

public enum CSStoreCostType
{
	Glod,
	Silver,
}
