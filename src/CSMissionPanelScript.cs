/*
 * Builds the mission list screen and handles reward claims. On Start it shows the panel and fills
 * the list from CSMissionManager over several frames. Rows call OnGetReward, which sends a claim
 * to the server; offline, it builds the reply locally and feeds it through the socket manager, so
 * receiveMissionRewardS2C handles both cases. A successful reply marks the mission RECEIVED,
 * updates the menu count and the item amount, and shows what was received. The claimed row then
 * calls ReSortMissionList, which rebuilds the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSMissionPanelScript : MonoBehaviour
{
    protected static CSMissionPanelScript s_Instance;
    public UIPanel m_Panel;
    public GameObject m_ItemPerfab;
    public GameObject m_MissionItemRoot;
    public CSTexture m_RolePic;
    public UIGrid m_ListGrid;

    private Dictionary<int, CSMissionData> m_MissionData;
    private UIGrid m_Grid;
    private ArrayList m_MissionItemData = new ArrayList();
    private int m_RewardID;
    /// <summary>
    /// Gate shared with the rows: it is false from a claim until that claim's reply arrives,
    /// whatever the result.
    /// </summary>
    public bool m_click = true;

    public static CSMissionPanelScript Instance
    {
        get
        {
            if (s_Instance == null)
            {
                Debug.Log("You must add this script to a gameobject!!!");
            }
            return s_Instance;
        }
    }

    #region unity functions

    private void Awake()
    {
        // Registers this object with the socket manager so replies such as receiveMissionRewardS2C
        // reach it; OnDestroy removes it again.
        CSSocketClientManager.Instance.AddMessageReceiver(gameObject);
        s_Instance = this;
        m_Grid = m_MissionItemRoot.GetComponent<UIGrid>();
        m_Grid.Reposition();
    }

    private void Start()
    {
        CSCommonFunctionScript.AlphaAndScale(m_Panel, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);
        Show();

        m_RolePic.SetTexture(CSPlayerData.Instance.GetRoleData().m_PicName, "Texture");
    }

    private void OnDestroy()
    {
        CSSocketClientManager.Instance.RemoveMessageReceiver(gameObject);
    }


    #endregion

    #region socket

    private void receiveMissionRewardS2C(Hashtable parameter)
    {
        int _Result = int.Parse(parameter["result"].ToString());
        // Set before the result check, so a failed claim also lets the player try again.
        m_click = true;
        if (_Result == 0)
        {
            // m_RewardID was stored by OnGetReward, so this takes the reply to be for the latest
            // claim.
            CSMissionManager.Instance.SetMissionByID(m_RewardID, (int)MISSION_STATE.RECEIVED);

            //這裡要更新主選單的任務數字
            if (CSMenuPanelManager.Instance != null)
            {
                CSMenuPanelManager.Instance.m_MissionButoon.UpdateCount();
            }
            
            Hashtable _RewardResult = (Hashtable)parameter["reward"];
            string _ItemID = _RewardResult["itemid"].ToString();
            // itemcount is the total after the reward, not the increment: offline, 50 coins plus a
            // GOLDEN reward of 100 gives 150. The value SetItemAmount returns is what the message
            // shows.
            int _Amount = int.Parse(_RewardResult["itemcount"].ToString());
            int _AmountResult = CSItemManager.Instance.SetItemAmount(_ItemID, _Amount);

            ArrayList _ItemIDList = new ArrayList();
            _ItemIDList.Add(_ItemID);
            ArrayList _AmountList = new ArrayList();
            _AmountList.Add(_AmountResult);
            CSMessage.Instance.ShowReceiveItemData("Message_Received", _ItemIDList, _AmountList , true);
        }
    }

    #endregion

    #region private functions

    private void Clear()
    {
        if (m_MissionItemData != null)
        {
            foreach (GameObject _Obj in m_MissionItemData)
            {
                Destroy(_Obj);
            }
            m_MissionItemData.Clear();
        }
    }

    private void Show()
    {
        Clear();
        // Stops a ShowAsync still filling from an earlier call, so two fills cannot add rows to
        // the same grid at once.
        StopAllCoroutines();
        StartCoroutine(ShowAsync());
    }

    /// <summary>
    /// Uses the same filter as CSMissionManager.CanGetRewardCount, so RECEIVED missions never
    /// appear and each run of one TypeDetail shows only its first remaining mission. UNLOCK rows
    /// are added before LOCK ones, one per frame, and the grid is repositioned after each.
    /// </summary>
    private IEnumerator ShowAsync()
    {
        m_MissionData = CSMissionManager.Instance.GetAllData();
        VARIABLE_TYPE _PreType = VARIABLE_TYPE.None;
        ArrayList _DataList = new ArrayList();
        foreach (KeyValuePair<int, CSMissionData> _Data in m_MissionData)
        {
            if (_Data.Value.m_State == MISSION_STATE.RECEIVED)
                continue;
            if(_PreType == _Data.Value.m_TypeDetail)
                continue;
            _PreType = _Data.Value.m_TypeDetail;
            _DataList.Add(_Data.Value);
        }

        foreach (CSMissionData _MissionData in _DataList)
        {
            if (_MissionData.m_State == MISSION_STATE.UNLOCK)
            {
                NewItem(_MissionData);
                m_Grid.Reposition();
                yield return null;
            }
        }

        foreach (CSMissionData _MissionData in _DataList)
        {
            if (_MissionData.m_State == MISSION_STATE.LOCK)
            {
                NewItem(_MissionData);
                m_Grid.Reposition();
                yield return null;
            }
        }
        m_Grid.Reposition();
        yield return null;
    }

    private void NewItem(CSMissionData _MissionData)
    {
        GameObject _Item = Instantiate(m_ItemPerfab, Vector3.zero, Quaternion.identity) as GameObject;
        _Item.transform.parent = m_MissionItemRoot.transform;
        // Setting the parent keeps the world transform, so local position and scale are reset
        // afterwards to put the row at the grid's origin at unit scale.
        _Item.transform.localPosition = Vector3.zero;
        _Item.transform.localScale = Vector3.one;
        // Recorded so Clear can destroy the row on the next rebuild.
        m_MissionItemData.Add(_Item);
        
        CSMissionPanelItemScript _ItemScript = _Item.GetComponent<CSMissionPanelItemScript>();
        _ItemScript.m_Data = _MissionData;
        // Initial reads m_Data, so the data is assigned first.
        _ItemScript.Initial();
    }

    #endregion

    #region public

    public void ReSortMissionList ()
    {
        Show();
    }

    public void OnGetReward(int ID)
    {
        m_RewardID = ID;
        Hashtable _Parameters = new Hashtable();
        _Parameters.Add("missionid", ID.ToString());
        if (CSCoreObjectScript.Instance.IsConnectToServer)
            CSSocketClientManager.Instance.SendSocketToServer("receiveMissionRewardC2S", _Parameters);
        else
        {
            CSMissionData _Data = CSMissionManager.Instance.GetDataByID(m_RewardID);
            Hashtable _RewardData = new Hashtable();
            // Stored as an int here; receiveMissionRewardS2C converts it with ToString, so it
            // reads the same as a server value.
            _RewardData.Add("itemid", _Data.m_RewardID);
            int _Amount = _Data.m_RewardAmount;
            // SILVER adds to Ticket, GOLDEN to Coin, and anything else to the item's
            // m_NowUserAmount, giving the held total after the reward.
            if (_Data.m_RewardType == REWARD_TYPE.SILVER)
            {
                _Amount += CSPlayerData.Instance.Ticket;
            }
            else if (_Data.m_RewardType == REWARD_TYPE.GOLDEN)
            {
                _Amount += CSPlayerData.Instance.Coin;
            }
            else
            {
                CSItem _Item = CSItemManager.Instance.GetDataByID(_Data.m_RewardID.ToString());
                _Amount += _Item.m_NowUserAmount;
            }

            _RewardData.Add("itemcount", _Amount);

            Hashtable _Result = new Hashtable();
            _Result.Add("result", 0);
            _Result.Add("reward", _RewardData);
            CSSocketClientManager.Instance.OnReceive("receiveMissionRewardS2C", _Result);
        }

        Debug.Log("DoReceiveReward");
    }
    #endregion

}
