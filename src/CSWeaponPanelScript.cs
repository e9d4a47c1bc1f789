using UnityEngine;

/// <summary>
/// The weapon screen: shows the weapons of one equipment part.
/// </summary>
public class CSWeaponPanelScript : MonoBehaviour
{
	public void RefreshType(CSEquipmentPart type)
	{
		throw new System.NotImplementedException("CSWeaponPanelScript.RefreshType");
	}
}
