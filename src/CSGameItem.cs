/*
 * One item button in the choose-item grid. SetData binds it to the panel and the item and shows
 * the icon and count. ClickItem opens the store for an item with none left. Otherwise it checks
 * that the player can use items and, for healing types, that health is not full. It then spends
 * one item outside the tutorial, hands the item to the panel and refreshes the count.
 */
using UnityEngine;

public class CSGameItem : MonoBehaviour
{

    public UILabel m_NumLabel;
    public CSItemPic m_Pic;
    public CSSoftEffect m_SoftEffect;

    private CSItem m_Item;
    private CSChooseItem m_ChooseItem;

    public void SetData(CSChooseItem ChooseItem, CSItem Item)
    {
        m_ChooseItem = ChooseItem;
        m_Item = Item;

        m_Pic.SetSprite(m_Item.m_PicName);

        ShowNum();
    }

    public void ShowNum()
    {
        m_NumLabel.text = m_Item.m_NowUserAmount.ToString();
    }

    void ClickItem()
    {
        if (m_Item.m_NowUserAmount <= 0)
        {
            m_ChooseItem.ShowStore(m_Item.m_ID);
            return;
        }

        if (!CSPlayerControllerScript.Instance.IsCanUseItem)
            return;

        if (m_Item.m_GrowType == 1 || m_Item.m_GrowType == 2) //是加回血或是最大血量成長，進行。
        {
            vp_PlayerDamageHandler _PlayerDamageHandler = CSPlayerControllerScript.Instance.GetComponent<vp_PlayerDamageHandler>();

            // Healing at full health is refused before anything is spent.
            if (_PlayerDamageHandler.m_CurrentHealth == _PlayerDamageHandler.MaxHealth)
                return;
        }

        if(!CSTutorialManager.Instance.IsInTutorial())
            m_Item.m_NowUserAmount--;

        m_ChooseItem.UseItem(m_Item);
        ShowNum();
    }

    public void StartSoftEffect()
    {
        m_SoftEffect.SoftStart();
    }

    public void StopSoftEffect()
    {
        m_SoftEffect.SoftStop();
    }

}
