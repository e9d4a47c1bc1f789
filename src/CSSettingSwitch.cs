/*
 * Keeps one selected type for a group of buttons: the button matching the type is made unclickable
 * and the rest stay clickable. Click also reports the type to the stored callback, while SetData
 * and ClickNoCallback only update the buttons.
 */
using UnityEngine;

public class CSSettingSwitch : MonoBehaviour 
{
    public CSButton[] m_SwitchButtonData;
    private System.Action<int> m_ClickCakkback;

    public int m_Type;

    public void SetData(int InitType, System.Action<int> ClickCakkback)
    {
        m_ClickCakkback = ClickCakkback;

        // Sets the initial state without calling the callback.
        ShowClick(InitType);
    }

    public void ShowClick(int Type)
    {
        m_Type = Type;

        foreach(CSButton _SwitchButton in m_SwitchButtonData)
        {
            if(_SwitchButton.m_Type == m_Type)
            {
                _SwitchButton.SetIsCanClick(false);
            }
            else
            {
                _SwitchButton.SetIsCanClick(true);
            }
        }
    }

    public void SetActive(bool IsActive)
    {
        this.gameObject.SetActive(IsActive);
    }

    public void Click(int Type)
    {
        m_Type = Type;
        ShowClick(m_Type);
        if(m_ClickCakkback != null)
        {
            m_ClickCakkback(m_Type);
        }
    }

    public void ClickNoCallback(int Type)
    {
        m_Type = Type;
        ShowClick(m_Type);
    }

}
