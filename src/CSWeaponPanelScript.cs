using UnityEngine;
using System.Collections;

/// <summary>
/// The weapon screen: shows the weapons of one equipment part, one row each, in table order.
/// </summary>
public class CSWeaponPanelScript : MonoBehaviour
{
	public GameObject m_ItemPrefab;
	public UIGrid m_Grid;

	private ArrayList m_ItemArray = new ArrayList();

	public void RefreshType(CSEquipmentPart type)
	{
		foreach (GameObject Item in m_ItemArray)
		{
			Destroy(Item);
		}
		m_ItemArray.Clear();

		foreach (CSWeaponData _Data in CSWeaponDataManager.Instance.GetAllDataByType(type))
		{
			GameObject Item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			Item.transform.parent = m_Grid.transform;
			Item.transform.localScale = Vector3.one;
			m_ItemArray.Add(Item);

			Item.GetComponent<CSWeaponItem>().SetData(_Data);
		}
		m_Grid.Reposition();
	}
}
