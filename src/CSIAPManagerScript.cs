/*
 * Singleton that starts the billing plugin, queries the store for the table's Google products, and
 * starts a purchase. Whether the purchase goes through the Google plugin or the m_mycard plugin
 * depends on the type selected in the purchase panel. It registers its GameObject with the socket
 * manager between Start and OnDestroy. PurchaseItem stores the bought item's table ID in
 * m_PurchaseItemIndex, which the billing listener later sends to the server and uses to find the
 * product to consume.
 */
using UnityEngine;
using System.Collections;

public class CSIAPManagerScript : MonoBehaviour
{
    #region Setup

    protected static CSIAPManagerScript s_Instance = null;
    public static CSIAPManagerScript Instance
    {
        get
        {
            if (s_Instance == null)
            {
                Debug.LogError("You Must Add This Script To GameObject");
            }

            return s_Instance;
        }
    }

    public void Awake()
    {
        s_Instance = this;
    }

    void Start()
    {
        CSSocketClientManager.Instance.AddMessageReceiver(this.gameObject);
    }

    void OnDestroy()
    {
        CSSocketClientManager.Instance.RemoveMessageReceiver(this.gameObject);
    }

    #endregion

    #region Property

    /// <summary>
    /// License key passed to GoogleIAB.init and set in the inspector.
    /// </summary>
    public string m_GooglePlayMarketLicense = string.Empty;

    /// <summary>
    /// The table item ID (column 0), parsed as int, of the record most recently matched by
    /// PurchaseItem.
    /// </summary>
    protected int m_PurchaseItemIndex;
    protected bool m_InitComplete = false;

    public bool InitComplete
    {
        get
        {
            return m_InitComplete;
        }
        set
        {
            m_InitComplete = value;
        }
    }
    public int PurchaseItemIndex
    {
        get
        {
            return m_PurchaseItemIndex;
        }
    }


    #endregion

    #region Function   

    #region GOOGLE

    public void Initialize()
    {
        Debug.Log(" IAB Initialize");
        GoogleIAB.init(m_GooglePlayMarketLicense);
    }

    /// <summary>
    /// Builds the sku array, in table order, from the store product IDs of the Google-type records.
    /// With no such records, the query is sent with an empty array.
    /// </summary>
    public void GetMarketItems()
    {
        ArrayList _Data = new ArrayList();
        _Data = CSDataBaseScript.Instance.GetItemByType(IAP_TYPE.Google);

        string[] _Skus = new string[_Data.Count];

        for (int i = 0; i < _Data.Count; i++)
        {            
            CSDataBaseScript.MarketItemData _RawData = _Data[i] as CSDataBaseScript.MarketItemData;
            _Skus[i] = _RawData.m_ID;
            Debug.Log("queryInventory " + _RawData.m_ID);
        }

        Debug.Log("Google queryInventory");


        foreach (string sku in _Skus)
        {
            Debug.Log("Start query goolge inventory with skus : " + sku);
        }
    

		GoogleIAB.queryInventory( _Skus );
    }
	

    /// <summary>
    /// Scans the records for store product ID itemid, and on the first match stores its index and
    /// dispatches. An unknown id does nothing. The branch follows the panel's m_IapType, not the
    /// record's own type. BillingMode matters only in the MyCard branch: 1 calls MakeTransaction
    /// and any other value calls MakeTransaction2.
    /// </summary>
    public void PurchaseItem(string itemid, int BillingMode = 0)
    {
        for (int i = 0; i < CSDataBaseScript.Instance.m_MarketItemData.Count; i++)
        {
            CSDataBaseScript.MarketItemData _Data = CSDataBaseScript.Instance.m_MarketItemData[i] as CSDataBaseScript.MarketItemData;
            if (_Data.m_ID.Equals(itemid))
            {
                Debug.Log("m_MarketItemData " + _Data.m_ItemID);
                // int.Parse throws if column 0 is not an integer.
                m_PurchaseItemIndex = int.Parse(_Data.m_ItemID);
                if (CSPurchasePanelManager.Instance.m_IapType == IAP_TYPE.Google)
                {
                    GoogleIAB.purchaseProduct(itemid, "payload that gets stored and returned");

                }
                else if (CSPurchasePanelManager.Instance.m_IapType == IAP_TYPE.MyCard)
                {
                    if (BillingMode == 1)
                    {
                        // The transaction ID is a fresh GUID, an underscore and the table item ID,
                        // for example "<guid>_3" for item 3, so each attempt gets a distinct ID.
                        CSPurchasePanelManager.Instance.m_mycard.MakeTransaction(System.Guid.NewGuid().ToString() + "_" + _Data.m_ItemID, _Data.m_Price, itemid);
                    }
                    else
                    {
                        CSPurchasePanelManager.Instance.m_mycard.MakeTransaction2(System.Guid.NewGuid().ToString() + "_" + _Data.m_ItemID, _Data.m_Price, itemid);
                    }
                }

                return;

            }
        }

    }

    #endregion  

	#endregion


}
