using UnityEngine;

public class CSRoleAttribute : MonoBehaviour
{
	static float s_InitValue = 0.3f;

	public CSRolePanel m_RolePanel;
	public CSRoleAbility m_Type;
    public CSSlider m_Slider;
	public UILabel m_ValueLabel;
    public CSItem m_Item;

    int m_Value;
    int m_MaxValue;

	Color m_InitColor;

	void Awake()
	{
		m_InitColor = m_ValueLabel.color;
		m_Item = CSItemManager.Instance.GetItemByType(ITEM_TYPE.ACHIEVEMENT, (int)m_Type);
	}

	public void UpdataData(CSRole _Role)
	{
		// Used when m_Type matches none of the branches: the label shows 0 and the max is 1.
		m_Value = 0;
		m_MaxValue = 1;

        if (m_Type == CSRoleAbility.STR)
        {
            m_Value = _Role.m_STR;
            m_MaxValue = _Role.m_STR_Max;
        }
        else if (m_Type == CSRoleAbility.HIT)
        {
            m_Value = _Role.m_HIT;
            m_MaxValue = _Role.m_HIT_Max;
        }
        else if (m_Type == CSRoleAbility.VIT)
        {
            m_Value = _Role.m_VIT;
            m_MaxValue = _Role.m_VIT_Max;
        }
        else if (m_Type == CSRoleAbility.SPD)
        {
            m_Value = _Role.m_SPEED;
            m_MaxValue = _Role.m_SPEED_Max;
        }

        m_ValueLabel.text = m_Value.ToString();
        
        // The value fills the 0.7 above the start. A value of 0 still gives 0.3, so the bar never
        // draws empty, and the max gives 1.
        float _Value = s_InitValue + m_Value * (1 - s_InitValue) / m_MaxValue;
		m_Slider.SetValue(_Value);

		if (m_Value >= m_MaxValue)
		{
			m_ValueLabel.color = CSGlobal.ButtonColor_MaxValue;
		}
		else
		{
			// Restores the colour saved in Awake, since the same label is reused as heroes change.
			m_ValueLabel.color = m_InitColor;
		}
	}
}

/// <summary>
/// The stat a growth item raises: its Item table grow type.
/// </summary>
public enum CSRoleAbility
{
	STR = 1,
	VIT = 2,
	HIT = 3,
	SPD = 4,
}
