/*
 * Lists one slot by its cost followed by "(Slot)" and, on an NGUI click, hands that slot to the
 * callback given in SetData.
 */
using UnityEngine;

public class CSSlotPopupItem : MonoBehaviour 
{
    public UILabel m_Text;

    private CSSlot m_Slot;
    private System.Action<CSSlot> m_ClickCallback;

    public void SetData(CSSlot Slot, System.Action<CSSlot> ClickCallback)
    {
        m_Slot = Slot;
        m_ClickCallback = ClickCallback;
        m_Text.text = m_Slot.m_Cost.ToString() + "(Slot)";
    }

    void OnClick()
    {
        if(m_ClickCallback != null)
        {
            m_ClickCallback(m_Slot);
        }
    }

}
