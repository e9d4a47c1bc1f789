/*
 * Shows or hides a selection marker and, when clicked, passes its type to the owning switch, which
 * runs the switch's callback.
 */
using UnityEngine;

public class CSSettingSwitchButton : MonoBehaviour 
{
    public CSSettingSwitch m_Switch;
    public GameObject m_SelectObject;

	public int m_Type;

    public void SetNotSelect()
    {
        m_SelectObject.gameObject.SetActive(false);
    }

    public void SetSelect()
    {
        m_SelectObject.gameObject.SetActive(true);
    }

    void OnClick()
    {
        m_Switch.Click(m_Type);
    }
}
