/*
 * One entry in the purchase grid. SetItemInformation copies a record's amounts, name, price and
 * product ID into the labels and picks one of three coin images by the entry's position. Click
 * starts the purchase through the IAP manager.
 */
using UnityEngine;

public class CSPurchaseItemScript : MonoBehaviour
{
    public UILabel m_More;
    public UILabel m_Base;
    public GameObject m_BaseObject;

    public UILabel m_ShowName;
    public UILabel m_ShowPrice;
    private string m_Id;

    public GameObject m_CoinB;
    public GameObject m_CoinM;
    public GameObject m_CoinS;


    void Awake()
    {
        m_CoinB.SetActive(false);
        m_CoinM.SetActive(false);
        m_CoinS.SetActive(false);
    }
    public void SetItemInformation(CSDataBaseScript.MarketItemData _MarketData, float Percent)
    {
		m_Base.text = _MarketData.m_ValueBase.ToString();
		// Shows base plus bonus, so 100 and 20 show 120. When the bonus is zero, the base object
		// is hidden.
		m_More.text = (_MarketData.m_ValueBase + _MarketData.m_ValueMore).ToString();
		m_ShowName.text = _MarketData.m_ShowName;
		m_ShowPrice.text = _MarketData.m_Price;
		m_Id = _MarketData.m_ID;


        if (_MarketData.m_ValueMore == 0)
        {
            m_BaseObject.gameObject.SetActive(false);
        }

        // Percent is the entry's index divided by the list length. With 3 items the values are 0,
        // 0.333 and 0.667, giving the small, medium and big coins.
        if (Percent < 0.33f)
        {
            m_CoinS.SetActive(true);
        }
        else if (Percent < 0.66f)
        {
            m_CoinM.SetActive(true);
        }
        else
        {
            m_CoinB.SetActive(true);
        }
    }

    void Click()
    {
        Debug.Log("PurchaseItem :" + m_Id);

        // For the MyCard type, the region choice sets the billing mode: the first button passes 1
        // and the second passes 2. Other types show a waiting message and use the default mode 0.
        if (CSPurchasePanelManager.Instance.m_IapType == IAP_TYPE.MyCard)
        {
            CSMessage.Instance.ShowChooseButtonDataKey("SelectYourRegion", ClicButton1, ClicButton2, "Taiwan", "HongKongorOthers");
        }
        else
        {
            CSMessage.Instance.ShowLoadingTextKey("Message_WaitServer", true);
            CSIAPManagerScript.Instance.PurchaseItem(m_Id);
        }
    }

    void ClicButton1()
    {
        CSIAPManagerScript.Instance.PurchaseItem(m_Id, 1);
    }

    void ClicButton2()
    {
        CSIAPManagerScript.Instance.PurchaseItem(m_Id, 2);
    }
}
