/*
 * Store window. Three buttons select a payment type, and the grid is rebuilt with that type's
 * records, one prefab per frame. The selected type is kept in m_IapType, which the IAP manager and
 * the item entries read through the singleton to decide how to buy. Start selects type 2 and
 * passes the player's login ID and name to the m_mycard plugin. ClosePurchase destroys the items
 * and then the panel.
 */
using UnityEngine;
using System.Collections;

public class CSPurchasePanelManager : MonoBehaviour
{
	
	#region Setup

    public UIPanel m_Panel;
    public GameObject m_ItemPrefab;

    public CSButton m_ButtonGoogle;
    public CSButton m_ButtonCASH;
    public CSButton m_ButtonJoyBomb;

    public UIGrid m_Grid;
    public string[] m_CoinMainTextureName;

    public GameObject m_BackGroundSprite;

    public IAP_TYPE m_IapType;

	#endregion

	#region Property

    private ArrayList m_Data;
    public MyCard_SDK_Plugin m_mycard;

    protected static CSPurchasePanelManager s_Instance;
    public System.Collections.Generic.List<GameObject> m_PurchaseItemList = new System.Collections.Generic.List<GameObject>();

    public static CSPurchasePanelManager Instance
    {
        get
        {
            return s_Instance;
        }
    }
    #endregion

	#region Function

    void Awake()
    {
        s_Instance = this;
    }

    void Update()
    {
    }

    void Start()
    {
        // Skips the fade-in while time is paused.
        if (Time.timeScale != 0)
        {
            CSCommonFunctionScript.AlphaAndScale(m_Panel,CSGlobal.InitAlpha,CSGlobal.InitScale,CSGlobal.FadeTime);
        }

        // 2 is IAP_TYPE.Google.
        Click(2);
        m_mycard.Character_ID = CSPlayerData.Instance.GetLoginID();
        m_mycard.Character_Name = CSPlayerData.Instance.GetLoginName();
    }

    void Clear()
    {
        foreach( GameObject item in m_PurchaseItemList)
        {
            Destroy(item);
        }
        m_PurchaseItemList.Clear();
    }
    void Show(IAP_TYPE Type)
    {
        Clear();
        m_Data = CSDataBaseScript.Instance.GetItemByType(Type);
        Debug.Log("!!!!!!!!Item to show!!!! : " + m_Data.Count);
        Debug.Log("!!!!!!!!Item to show type!!!! : " + Type.ToString());

        // Stopping the earlier build keeps two builds from adding to the grid at once. Clear has
        // already destroyed the items built so far.
        StopAllCoroutines();

        StartCoroutine(ShowAsync());
        

    }

    IEnumerator ShowAsync()
    {
        for (int i = 0; i < m_Data.Count; i++)
        {
            CSDataBaseScript.MarketItemData _MarketItemData = m_Data[i] as CSDataBaseScript.MarketItemData;
            // Google records the store did not confirm are skipped but keep their index, so the
            // Percent passed on still counts them.
            if (_MarketItemData.m_Type == IAP_TYPE.Google && _MarketItemData.m_IsFound == false)
            {
                Debug.Log("google store not found " + _MarketItemData.m_ID);
            }
            else
            {
                GameObject _Item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                _Item.transform.parent = m_Grid.transform;
                _Item.transform.localScale = Vector3.one;
                m_PurchaseItemList.Add(_Item);
                CSPurchaseItemScript _ItemScript = _Item.GetComponent<CSPurchaseItemScript>();
                // The float cast makes i / Count a fraction instead of integer division.
                _ItemScript.SetItemInformation(_MarketItemData, (float)i / m_Data.Count );
                m_Grid.Reposition();
                yield return null;

            }
        }
        m_Grid.Reposition();
        yield return null;
    }

    void ClosePurchase()
    {      
        Clear();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Re-enables all three buttons. Click then disables the selected one.
    /// </summary>
    void HideAll()
    {
        m_ButtonGoogle.SetIsCanClick(true);
        m_ButtonCASH.SetIsCanClick(true);
        m_ButtonJoyBomb.SetIsCanClick(true);
    }

    /// <summary>
    /// Type is an int from the button. A value outside 1 to 3 disables no button but still shows
    /// records of that type.
    /// </summary>
    void Click(int Type)
    {
        HideAll();
        IAP_TYPE _IapType = (IAP_TYPE)Type;

        m_IapType = _IapType;
        if (_IapType == IAP_TYPE.Google)
        {
            m_ButtonGoogle.SetIsCanClick(false);
        }
        else if (_IapType == IAP_TYPE.MyCard)
        {
            m_ButtonCASH.SetIsCanClick(false);
        }

        else if (_IapType == IAP_TYPE.JoyBomb)
        {
            m_ButtonJoyBomb.SetIsCanClick(false);
        }

        Show(_IapType);
        Debug.Log("!!!!!!!!IAP CLICK!!!! : " + Type.ToString());
    }
    #endregion

}
