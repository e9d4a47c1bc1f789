/*
 * Handles billing plugin events and server replies for the purchase flow, and applies their
 * results to the game. OnEnable subscribes nine billing events and OnDisable removes them. When
 * billing is supported, the IAP manager queries the store. The query result overwrites store text
 * on matching records and consumes any purchases already owned. A purchase awaiting verification
 * is sent to the server, tagged with the manager's current item index. The server answers through
 * IAPBS2C or StoreSuccessS2C. On success these set the coin total, run the stored callback and, in
 * IAPBS2C, consume the product.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSIAPEventListenerScript : MonoBehaviour
{

	#region Setup

    protected static CSIAPEventListenerScript s_Instance = null;
    public static CSIAPEventListenerScript Instance
    {
        get
        {
            return s_Instance;
        }
    }

    void Awake()
    {
        s_Instance = this;
    }

	#endregion
	
    #region Property

    private System.Action m_SucceedCallback;

    #endregion  

	#region Function
    /// <summary>
    /// Sent unchanged as the rftoken field of every verification message. Nothing in this class
    /// assigns it.
    /// </summary>
    public string m_rftoken = string.Empty;

	/// <summary>
	/// Only one callback is held: a later call replaces the earlier one, and it is not cleared
	/// after it runs.
	/// </summary>
	public void SetSucceedCallback(System.Action SucceedCallback)
	{
		m_SucceedCallback = SucceedCallback;
	}
	
    /// <summary>
    /// Coin is the server's new total. The difference from the local total is reported before the
    /// local total is replaced. For example, a server total of 1500 against a local 1000 reports
    /// 500.
    /// </summary>
    void PurchaseSucceed(int Coin)
    {
        int _NewCoinCount = Coin - CSPlayerData.Instance.Coin;
        Debug.Log(" New CoinCount : " + _NewCoinCount);
        CSElnerelAPI.Instance.buyMoney(CSPlayerData.Instance.GetLoginID(), _NewCoinCount.ToString(), CSPlayerData.Instance.LoginDate.ToString());
        CSPlayerData.Instance.Coin = Coin;
        if (m_SucceedCallback != null)
        {
            m_SucceedCallback();
        }

        // Runs after every successful purchase and unlocks mission 1001 if it is still locked.
        // GetDataByID must return a record for 1001.
        if (CSMissionManager.Instance.GetDataByID(1001).m_State == MISSION_STATE.LOCK)
        {
            CSMissionManager.Instance.UnLockMissionByID(1001, 1);
        }

    }

    void OnEnable()
    {
        // Listen to all events for illustration purposes
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent += purchaseFailed;
        GoogleIABManager.queryInventorySucceededEvent += queryMarketItemListSuccess;
        GoogleIABManager.queryInventoryFailedEvent += queryMarketItemListFailed;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
    
    
    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
        GoogleIABManager.queryInventorySucceededEvent -= queryMarketItemListSuccess;
        GoogleIABManager.queryInventoryFailedEvent -= queryMarketItemListFailed;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }


    /// <summary>
    /// Only logs. Coins are granted later, when the server's verification reply arrives.
    /// </summary>
    void purchaseSucceeded(GooglePurchase result)
    {            
        Debug.Log("purchaseSucceeded: " + result);
    }
    
    
    void purchaseFailed(string error)
    {
        CSMessage.Instance.ShowButtonTextKey("Message_PurchaseFailed");             
        Debug.Log("purchaseFailed: " + error);
    }


    void queryMarketItemListSuccess(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("queryMarketItemListSuccess. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));

        // Skus with no matching record are only logged.
        for (int i = 0; i < skus.Count; i++)
        {
            Debug.Log("skus productId " + skus[i].productId.ToString());
            CSDataBaseScript.MarketItemData _Data = CSDataBaseScript.Instance.GetItemByID(skus[i].productId);
            if (_Data != null)
            {                
                // Keeps the store title up to its first '(', so "Gold Pack (Game)" becomes "Gold
                // Pack " with the trailing space kept.
                _Data.m_ShowName = skus[i].title.Substring(0, skus[i].title.IndexOf("("));
                _Data.m_Description = skus[i].description;
                _Data.m_Price = skus[i].price;         
                // Only Google records with m_IsFound set are shown by the purchase panel.
                _Data.m_IsFound = true;
            }
            else
            {
                Debug.Log("skus productId not found" + skus[i].productId.ToString());
            }          
        }

        // Every purchase already owned is consumed so the product can be bought again. No coins
        // are granted for these here.
        for (int i = 0; i < purchases.Count; i++)
        {
            GoogleIAB.consumeProduct(purchases[i].productId);
        }
    }


    void queryMarketItemListFailed(string error)
    {
        Debug.Log("queryMarketItemListFailed: " + error);
    }

    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        // purchaseData is a JSON object string. The packageName, productId and purchaseToken keys
        // must be present, or the ToString calls below throw.
        Hashtable decodeTable = (Hashtable)MiniJSON.jsonDecode(purchaseData);

        string packageName = decodeTable["packageName"].ToString();
        string productId = decodeTable["productId"].ToString();
        string purchaseToken = decodeTable["purchaseToken"].ToString();
        Debug.Log(@"packageName :" + packageName);
        Debug.Log(@"productId :" + productId);
        Debug.Log(@"purchaseToken received");


        // When not connected, nothing is sent, so the purchase is neither verified nor consumed on
        // this path.
        if (CSCoreObjectScript.Instance.IsConnectToServer == true)
        {
            Debug.Log("ConnectToServer = true");

            Debug.Log("IAPBC2S");
            Hashtable _IapInfo = new Hashtable();
            // 2 is the numeric value of IAP_TYPE.Google.
            _IapInfo.Add("iapbtype", 2);
            _IapInfo.Add("packageName", packageName);
            _IapInfo.Add("rftoken", m_rftoken);
            _IapInfo.Add("receiptOrtoken", purchaseToken); //token or receipt會隨著平台不同而有所不同
            _IapInfo.Add("productId", productId);
            // Uses the index from the most recent PurchaseItem call, so it names this purchase
            // only if no other purchase was started in between.
            _IapInfo.Add("iapbid", CSIAPManagerScript.Instance.PurchaseItemIndex.ToString());

            CSSocketClientManager.Instance.SendSocketToServer("IAPBC2S", _IapInfo);
        }
     }


    /// <summary>
    /// Server reply to IAPBC2S. A result of 0 means success and nowgold holds the new coin total.
    /// Results 1 and 2 show a failure message, and any other value does nothing.
    /// </summary>
    public void IAPBS2C(Hashtable parameter)
    {
        int _IAPBS2C_Result = int.Parse(parameter["result"].ToString());
        Debug.Log("IAPBS2C  result : " + _IAPBS2C_Result);
        if (_IAPBS2C_Result == 0)
        {
            CSMessage.Instance.ShowButtonTextKey("Message_PurchaseSuccess");
                int _NewCoinAmount = int.Parse(parameter["nowgold"].ToString());
                PurchaseSucceed(_NewCoinAmount);
                
                // Finds the record by the same index that was sent in the request and consumes its
                // store product ID. GetItemByIndex returns null when no table item ID matches.
                CSDataBaseScript.MarketItemData _Data = CSDataBaseScript.Instance.GetItemByIndex(CSIAPManagerScript.Instance.PurchaseItemIndex.ToString());
                GoogleIAB.consumeProduct(_Data.m_ID);//需要consume掉才能不會重複購買。
            
        }
        else if (_IAPBS2C_Result == 1)
        {
            CSMessage.Instance.ShowButtonTextKey("Message_PurchaseFailed");
            Debug.Log(@"This Player Is null");
        }
        else if (_IAPBS2C_Result == 2)
        {
            CSMessage.Instance.ShowButtonTextKey("Message_PurchaseFailed");
            Debug.Log(@"be illegal");
        }
    }

    /// <summary>
    /// Handles results the same way as IAPBS2C, but does not consume a store product.
    /// </summary>
    public void StoreSuccessS2C(Hashtable parameter)
    {
        int _IAPBS2C_Result = int.Parse(parameter["result"].ToString());
        Debug.Log("StoreSuccessS2C  result : " + _IAPBS2C_Result);
        if (_IAPBS2C_Result == 0)
        {
            CSMessage.Instance.ShowButtonTextKey("Message_PurchaseSuccess");
            int _NewCoinAmount = int.Parse(parameter["nowgold"].ToString());
            PurchaseSucceed(_NewCoinAmount);
        }
        else if (_IAPBS2C_Result == 1)
        {
            CSMessage.Instance.ShowButtonTextKey("Message_PurchaseFailed");
            Debug.Log(@"This Player Is null");
        }
        else if (_IAPBS2C_Result == 2)
        {
            CSMessage.Instance.ShowButtonTextKey("Message_PurchaseFailed");
            Debug.Log(@"be illegal");
        }
    }

    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
        // The store query starts only once billing is confirmed. InitComplete is set right after
        // the query is sent, not when its result arrives.
        if (CSIAPManagerScript.Instance != null)
        {
            CSIAPManagerScript.Instance.GetMarketItems();
            CSIAPManagerScript.Instance.InitComplete = true;
        }
    }
    
    
    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }
    
    
    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
        //google consume一定成功了才會收到callback.
    }
    
    
    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
	#endregion



}
