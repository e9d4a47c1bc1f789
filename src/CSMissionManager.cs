/*
 * Holds every mission read from the tab-separated "Mission" data file, keyed by ID, and tracks
 * each mission's state from LOCK to UNLOCK to RECEIVED. Game code reports progress through the
 * UnLock methods; each unlock sends the full state list to the server, refreshes the menu's
 * mission count and queues a popup. Popups run one at a time: the first ID queued starts one, and
 * each popup removes its own ID when it ends, which starts the next. The mission panel reads the
 * same dictionary and marks claimed missions RECEIVED through SetMissionByID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSMissionManager : MonoBehaviour
{
    protected static CSMissionManager s_Instance;
    private Dictionary<int, CSMissionData> m_MissionData = new Dictionary<int, CSMissionData>();
    protected List<int> m_ShowMissionList = new List<int>();
    private int m_ShowMissionID;

    /// <summary>
    /// Logs and still returns null before Awake has set s_Instance, so callers must run after that.
    /// </summary>
    public static CSMissionManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                Debug.Log("You must add this script to a gameobject!!");
            }
            return s_Instance;
        }
    }

    private void Awake()
    {
        s_Instance = this;
    }

    #region public
    public void Init()
    {
        CSLoadingText.LoadTextFile("Mission", "Data", CSLoadingText.FileSeparateType.TAB, true, ParseMissionData);
    }

    private void ParseMissionData(ArrayList TextData)
    {
        // Skips row 0; the columns are 0 ID, 1–3 names, 4 type, 5 type detail, 6 time, 7 goal,
        // 8–10 descriptions, 11–13 reward type, reward ID and reward amount.
        for (int i = 1; i < TextData.Count; i++)
        {
            string[] _Data = TextData[i] as string[];
            CSMissionData _MissionData = new CSMissionData();

            _MissionData.m_ID = CSCommonFunctionScript.GetIntData(_Data, 0);
            _MissionData.m_Type = (MISSION_TYPE)CSCommonFunctionScript.GetIntData(_Data, 4);
            _MissionData.m_TypeDetail = (VARIABLE_TYPE)CSCommonFunctionScript.GetIntData(_Data, 5);
            _MissionData.m_Time = CSCommonFunctionScript.GetIntData(_Data, 6);
            _MissionData.m_Goal = CSCommonFunctionScript.GetIntData(_Data, 7);
            _MissionData.m_NameData.Add(CSCommonFunctionScript.GetStringData(_Data, 1));
            _MissionData.m_NameData.Add(CSCommonFunctionScript.GetStringData(_Data, 2));
            _MissionData.m_NameData.Add(CSCommonFunctionScript.GetStringData(_Data, 3));
            _MissionData.m_DescriptionData.Add(CSCommonFunctionScript.GetStringData(_Data, 8));
            _MissionData.m_DescriptionData.Add(CSCommonFunctionScript.GetStringData(_Data, 9));
            _MissionData.m_DescriptionData.Add(CSCommonFunctionScript.GetStringData(_Data, 10));
            _MissionData.m_RewardType = (REWARD_TYPE)CSCommonFunctionScript.GetIntData(_Data, 11);
            _MissionData.m_RewardID = CSCommonFunctionScript.GetIntData(_Data, 12);
            _MissionData.m_RewardAmount = CSCommonFunctionScript.GetIntData(_Data, 13);
            _MissionData.m_State = MISSION_STATE.LOCK;

            // A repeated ID makes Dictionary.Add throw an ArgumentException and stops the parse at
            // that row.
            m_MissionData.Add(_MissionData.m_ID, _MissionData);
        }
    }

    public void SetMissionByID(int ID, int State)
    {
        // An unknown ID throws KeyNotFoundException, and State is cast to MISSION_STATE without a
        // range check.
        CSMissionData _MissionData = m_MissionData[ID];
        _MissionData.m_State = (MISSION_STATE)State;
    }

    /// <summary>
    /// Counts claimable missions with the same selection as the mission panel's list. Skipping
    /// RECEIVED missions, it keeps only the first mission of each run of consecutive missions
    /// sharing a TypeDetail, then counts the kept ones that are UNLOCK. Example in dictionary
    /// order: A(X, RECEIVED), B(X, UNLOCK), C(X, LOCK), D(Y, LOCK), E(Y, UNLOCK) keeps B and D and
    /// returns 1; E is not counted because D comes first in its run.
    /// </summary>
    public int CanGetRewardCount()
    {
        VARIABLE_TYPE _Type = VARIABLE_TYPE.None;
        ArrayList _DataList = new ArrayList();
        foreach (KeyValuePair<int, CSMissionData> _Data in m_MissionData)
        {
            if (_Data.Value.m_State == MISSION_STATE.RECEIVED)
                continue;
            if (_Type == _Data.Value.m_TypeDetail)
                continue;
            _Type = _Data.Value.m_TypeDetail;
            _DataList.Add(_Data.Value);
        }
        int _Amount = 0;
        foreach (CSMissionData _MissionData in _DataList)
        {
            if (_MissionData.m_State == MISSION_STATE.LOCK)
                continue;
            else if (_MissionData.m_State == MISSION_STATE.UNLOCK)
                _Amount += 1;
        }
        return _Amount;
    }

    public Dictionary<int, CSMissionData> GetAllData()
    {
        return m_MissionData;
    }

    public CSMissionData GetDataByID(int ID)
    {
        if (!m_MissionData.ContainsKey(ID))
            return null;
        return m_MissionData[ID];
    }

    /// <summary>
    /// Only a LOCK mission can change. A non-BATTLE mission unlocks whatever Amount is, while a
    /// BATTLE mission needs Amount at or above m_Goal: with goal 10 it unlocks at 12 but not at 9.
    /// An unknown ID throws KeyNotFoundException.
    /// </summary>
    public void UnLockMissionByID(int ID, int Amount)
    {
        CSMissionData _MissionData = m_MissionData[ID];
        if (_MissionData.m_State == MISSION_STATE.LOCK)
        {
            if(_MissionData.m_Type != MISSION_TYPE.BATTLE)
            {
                UnLockMission(_MissionData);
            }
            else if( Amount >= _MissionData.m_Goal)
            {
                UnLockMission(_MissionData);
            }
        }
        m_MissionData[ID] = _MissionData;
    }

    /// <summary>
    /// Unlocks every LOCK mission of the given type and detail. Non-BATTLE missions need Amount
    /// exactly equal to m_Goal, so with goal 5 an Amount of 6 leaves them locked; BATTLE missions
    /// unlock at 5 or more.
    /// </summary>
    public void UnLockMissionByMissionType(MISSION_TYPE Type, VARIABLE_TYPE VariableType, int Amount)
    {
        // UnLockMission changes only fields of the value objects, not the dictionary itself, so
        // this enumeration stays valid.
        foreach (KeyValuePair<int, CSMissionData> _Data in m_MissionData)
        {
            CSMissionData _MissionData = _Data.Value;
            if (_MissionData.m_State != MISSION_STATE.LOCK)
                continue;
            if (_MissionData.m_Type == Type)
            {
                if (_MissionData.m_TypeDetail == VariableType)
                {
                    if (_MissionData.m_Type != MISSION_TYPE.BATTLE)
                    {
                        if(Amount == _MissionData.m_Goal)
                            UnLockMission(_MissionData);
                    }
                    else if (Amount >= _MissionData.m_Goal)
                    {
                        UnLockMission(_MissionData);
                    }
                }
            }
        }
    }

    #endregion

    #region protected

    protected void UnLockMission(CSMissionData MissionData)
    {
        MissionData.m_State = MISSION_STATE.UNLOCK;
        AddShowMissionToList(MissionData.m_ID);

        // Sends the whole mission list, not just the unlocked mission, with each ID and numeric
        // state as strings.
        ArrayList _MissionList = new ArrayList();
        foreach (KeyValuePair<int, CSMissionData> _Data in m_MissionData)
        {
            Hashtable _MissionData = new Hashtable();
            _MissionData.Add("missionid", _Data.Value.m_ID.ToString());
            _MissionData.Add("flag", ((int)_Data.Value.m_State).ToString());
            _MissionList.Add(_MissionData);
        }

        Hashtable _Parameters = new Hashtable();
        _Parameters.Add("missionlist", _MissionList);
        CSSocketClientManager.Instance.SendSocketToServer("updatemissionC2S", _Parameters);

        //更新主選單的任務數字
        if (CSMenuPanelManager.Instance != null)
        {
            CSMenuPanelManager.Instance.m_MissionButoon.UpdateCount();
        }
    }
    #endregion

    #region

    /// <summary>
    /// Only the add that makes the queue length 1 starts a popup; while one is showing, later IDs
    /// wait for RemoveShowMissionFromList.
    /// </summary>
    private void AddShowMissionToList(int ID)
    {
        m_ShowMissionList.Add (ID);
        if (m_ShowMissionList.Count == 1)
        {
            CheckShowMission();
        }
    }

    /// <summary>
    /// Called when a popup ends; it drops the matching entry and, if IDs remain, shows the next
    /// through CheckShowMission.
    /// </summary>
    public void RemoveShowMissionFromList ( int ID )
    {
        for ( int i = 0 ; i<m_ShowMissionList.Count ; i++ )
        {
            if (m_ShowMissionList[i] == ID)
                m_ShowMissionList.RemoveAt(i);
        }

        if ( m_ShowMissionList.Count > 0 )
        {
            CheckShowMission();
        }
    }

    /// <summary>
    /// Only the first non-zero queued ID calls ShowMission, since all popups share m_ShowMissionID;
    /// the rest wait for its popup to end.
    /// </summary>
    private void CheckShowMission()
    {
        for ( int i = 0 ; i < m_ShowMissionList.Count ; i++ )
        {
            if (m_ShowMissionList[i] != 0)
            {
                ShowMission(m_ShowMissionList[i]);
                break;
            }
        }
    }

    private void ShowMission(int ID)
    {
        m_ShowMissionID = ID;
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("ShowMissionPanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
    }

    private void LoadingCallBack(GameObject _Panel)
    {
        // The loaded prefab must carry CSShowMissionPanelScript; m_ID is set before
        // StartShowMission because that method reads it.
        CSShowMissionPanelScript _PanelScript = _Panel.GetComponent<CSShowMissionPanelScript>();
        _PanelScript.m_ID = m_ShowMissionID;
        _PanelScript.StartShowMission();
    }
    #endregion

}
