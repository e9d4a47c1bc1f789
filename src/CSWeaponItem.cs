using UnityEngine;

/// <summary>
/// One row of the weapon screen: name, picture, each stat as its level over its maximum, and the
/// lock while the level that opens the weapon is not cleared.
/// </summary>
public class CSWeaponItem : MonoBehaviour
{
	public UILabel m_NameLabel;
	public CSItemPic m_Pic;
	public UILabel m_DamageLabel;
	public UILabel m_AmmoLabel;
	public UILabel m_AtkSpdLabel;
	public UILabel m_HitRateLabel;
	public GameObject m_Lock;

	public void SetData(CSWeaponData Data)
	{
		m_NameLabel.text = Data.m_WeaponName;
		m_Pic.SetSprite(Data.m_ImageName);
		m_DamageLabel.text = Data.m_NowDamageValue + "/" + Data.m_MaxDamageValue;
		m_AmmoLabel.text = Data.m_NowAmmoCountValue + "/" + Data.m_MaxAmmoCountValue;
		m_AtkSpdLabel.text = Data.m_NowAtkSpdValue + "/" + Data.m_MaxAtkSpdValue;
		m_HitRateLabel.text = Data.m_NowHitRateValue + "/" + Data.m_MaxHitRateValue;
		m_Lock.SetActive(Data.m_IsLock);
	}
}
