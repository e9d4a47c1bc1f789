/*
 * Shows the items of one category as cards in a scroll view, with one tab button per category, and
 * hosts the feed panel that slides in from the right. Show clears the old cards and starts
 * ShowAsync, which builds one card per frame. ResetData refreshes one card after the feed panel
 * uses items. Only the BOOK category shows the use button that opens the feed panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSItemPanelManager : MonoBehaviour
{
    public UIPanel m_Panel;

    /// <summary>
    /// Cast straight to ITEM_TYPE in ShowAsync, so each number is the value handed to
    /// GetAllDataByType.
    /// </summary>
    public enum ITEMTYPE
    {
        None = 0,
        ITEM = 3,
        BOOK = 5,
        PART = 6,
    }

    private ITEMTYPE m_NowType;

    public UIScrollView m_ItemScrollView;
    public GameObject m_ItemPrefab;
    public CSButton[] m_Button;
    public UISprite m_FeedBox;

    public CSItemFeedPanel m_FeedPanelScript;
    public UIPanel m_FeedMovePanel;
    private float m_MoveTime = 0.3f;

    private ArrayList m_ItemArray = new ArrayList();
    private ArrayList m_ItemScriptArray = new ArrayList();

    void Awake()
    {
        m_FeedBox.gameObject.SetActive(false);
        // Parked off screen to the right; ShowFeedPanel slides it to the origin and CloseFeedPanel
        // slides it back here.
        m_FeedMovePanel.transform.localPosition = new Vector3(1000f,0f,0f);

        // m_NowType is still None here, so the first tab is the one disabled.
        ShowTypeButton();

        CSSocketClientManager.Instance.AddMessageReceiver(this.gameObject);
    }

    void Start()
    {
        CSCommonFunctionScript.AlphaAndScale(m_Panel, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);
        Show(ITEMTYPE.ITEM);
    }

    void OnDestroy()
    {
        CSSocketClientManager.Instance.RemoveMessageReceiver(this.gameObject);

        Clear();
    }

    private void Clear()
    {
        if(m_ItemArray != null)
        {
            foreach(GameObject _item in m_ItemArray)
            {
                Destroy(_item);
            }
            m_ItemArray.Clear();
        }
        m_ItemScriptArray.Clear();
    }

    private void Show(ITEMTYPE Type)
    {
        // Picking the active tab does nothing. m_NowType starts as None, so the first Show from
        // Start always builds.
        if(Type == m_NowType)
            return;

        m_NowType = Type;
        ShowTypeButton();

        Clear();

        // Stops a half-built ShowAsync for the old type, which would otherwise resume next frame
        // and add old cards after Clear.
        StopAllCoroutines();
        StartCoroutine(ShowAsync());
    }

    private IEnumerator ShowAsync()
    {
        bool _IsShowButton = false;
        if(m_NowType == ITEMTYPE.BOOK)
        {
            _IsShowButton = true;
        }

        ArrayList _AllData = CSItemManager.Instance.GetAllDataByType((ITEM_TYPE)m_NowType);

        foreach(CSItem _Data in _AllData)
        {
            GameObject _Clone = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            _Clone.transform.parent = m_ItemScrollView.transform;
            _Clone.transform.localScale = Vector3.one;
            // Cards sit 420 units apart on x (0, 420, 840 and so on), placed by the count before
            // this card is added.
            _Clone.transform.localPosition = new Vector3(420 * m_ItemArray.Count, 0f, 0f);
			
            m_ItemArray.Add(_Clone);

            CSItemItem _Item = _Clone.gameObject.GetComponent<CSItemItem>();
            _Item.SetData(this, _Data, _IsShowButton);
            m_ItemScriptArray.Add(_Item);

			m_ItemScrollView.ResetPosition();
			
			// Spreads the build over frames, one card each.
			yield return null;
        }
		
		m_ItemScrollView.ResetPosition();
		yield return null;
    }

    public void ResetData(CSItem _Data)
    {
        bool _IsShowButton = false;
        if (m_NowType == ITEMTYPE.BOOK)
        {
            _IsShowButton = true;
        }

        foreach (CSItemItem _ItemScript in m_ItemScriptArray)
        {
            // Matched by item ID; only the first matching card is refreshed.
            if (_ItemScript.m_Item.m_ID == _Data.m_ID)
            {
                _ItemScript.SetData(this, _Data, _IsShowButton);
                break;
            }
        }
    }

    #region Button

    public void ChangeType(ITEMTYPE itemtype)
    {
        // Only sets the type without rebuilding; a later Show with that same type then returns
        // early.
        m_NowType = itemtype;
    }

    public void OnItemClick()
    {
        RefreshType(ITEMTYPE.ITEM);
    }

    public void OnBookClick()
    {
        RefreshType(ITEMTYPE.BOOK);
    }

    public void OnPartClick()
    {
        RefreshType(ITEMTYPE.PART);
    }

    private void ShowTypeButton()
    {
        int buttonIndex = 0;
        if (m_NowType == ITEMTYPE.ITEM)
        {
            buttonIndex = 0;
        }
        else if (m_NowType == ITEMTYPE.BOOK)
        {
            buttonIndex = 1;
        }
        else if (m_NowType == ITEMTYPE.PART)
        {
            buttonIndex = 2;
        }

        foreach (CSButton tempButton in m_Button)
        {
            tempButton.SetIsCanClick(true);
        }

        m_Button[buttonIndex].SetIsCanClick(false);
    }

    //刷新介面
    private void RefreshType(ITEMTYPE Type)
    {
        Show(Type);
        // Also reapplies the tab states when Show returned early for an unchanged type.
        ShowTypeButton();
    }

    #endregion

    #region FeedPanel

    public void ShowFeedPanel(CSItem Item)
    {
        CSRole Role = CSPlayerData.Instance.GetRoleData();

        m_FeedPanelScript.Show(Role, Item);

        CSCommonFunctionScript.LocalMoveTo(m_FeedMovePanel.transform, Vector3.zero, m_MoveTime, EaseType.Linear, null);
        m_FeedBox.gameObject.SetActive(true);
    }

    public void CloseFeedPanel()
    {
        // The feed box is hidden only in the tween's completion callback, so it stays visible
        // while the panel slides out.
        CSCommonFunctionScript.LocalMoveTo(m_FeedMovePanel.transform, new Vector3(1000f,0f,0f), m_MoveTime, EaseType.Linear, CloseFeedPanelOK);
    }

    private void CloseFeedPanelOK()
    {
        m_FeedBox.gameObject.SetActive(false);
    }

    #endregion
}
