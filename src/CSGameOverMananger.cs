/*
 * Drives the end-of-level result screen. On Start it records which stage goals were already
 * unlocked, then sends the level result, or builds the same reply locally when there is no server
 * connection. Once that reply arrives it claims the reward for each newly unlocked goal, one
 * request at a time. When every goal reply is handled it shows the panel, counts the numbers up
 * with a HOTween, animates the new stars and finally enables the return and share buttons. The
 * reply handlers chain into each other, so the panel only appears if every reply reports result 0.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using Prime31;

public class CSGameOverMananger : MonoBehaviour
{
    public UIPanel m_Panel;
    public CSTexture m_Role;
    public UILabel m_Score;
    public UILabel m_Kill;
    public UILabel m_HeadKill;
    public UILabel m_HitRate;
    public UILabel m_Coin;
    public UISprite[] m_Star;
    /// <summary>
    /// Tweened by HOTween through their field names in NumberAnimation, so these must stay public
    /// fields with exactly these names; the labels read them on each tween update.
    /// </summary>
    public int m_TweenScore = 0;
    public int m_TweenZombieKill = 0;
    public int m_TweenHeadShot = 0;
    public float m_TweenAccurcy = 0;
    public int m_TweenCoin = 0;
    /// <summary>
    /// Coins earned this round: the silver total from the level reply minus the tickets held before
    /// it.
    /// </summary>
    private int m_CoinValue = 0;
    /// <summary>
    /// When true, UpdateNumberLabel leaves the labels alone while the tween keeps running.
    /// </summary>
    public bool m_NumberAnimationStop = false;
    public GameObject m_ReturnTitle_Btn;
    public GameObject m_Share_Btn;
    System.Action m_CloseCallback = null;
    private bool m_IsDie = false;
    private CSLevel m_Level;
    /// <summary>
    /// Goals newly unlocked by this result, filled only for a Normal level the player survived; its
    /// count decides how many extra stars and reward requests follow.
    /// </summary>
    private ArrayList m_GoalData = new ArrayList();
    /// <summary>
    /// Index of the next goal in m_GoalData whose reward has not yet been requested.
    /// </summary>
    private int m_GoalDataIndex;
    /// <summary>
    /// Item IDs and amounts collected from the goal replies, kept in step by index for the item
    /// message.
    /// </summary>
    private ArrayList m_ItemIDList = new ArrayList();
    private ArrayList m_ItemCoundList = new ArrayList();
    /// <summary>
    /// Index of the last lit star, where -1 means none. Start advances it for each goal already
    /// unlocked and ShowStar continues from there, so old plus new goals must not exceed the length
    /// of m_Star.
    /// </summary>
    private int m_StarAccCount = -1;

    void Awake()
    {
        m_ReturnTitle_Btn.gameObject.SetActive(false);
        m_Share_Btn.gameObject.SetActive(false);
        // Registers this object so socket replies reach it; OnDestroy removes it again.
        CSSocketClientManager.Instance.AddMessageReceiver(gameObject);
    }

    void Start()
    {
        m_Role.SetTexture(CSPlayerData.Instance.GetRoleData().m_PicName, "Texture");
        m_Panel.gameObject.SetActive(false);
        m_Level = CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel);

        for (int i = 0; i < 3; ++i)
        {
            m_Star[i].alpha = 0;
        }

        for (int i = 1; i <= 3; ++i)
        {
            // Goal numbers run from 1 to 3. For example, if only goal 1 was unlocked before, star
            // 0 is lit and m_StarAccCount ends at 0.
            CSStageGoalData temp = CSMapInfoDataManager.Instance.GetDataByID(int.Parse(m_Level.m_ID), i);
            if (temp.m_State == GOAL_STATE.UNLOCK)
            {
                ++m_StarAccCount;
                m_Star[m_StarAccCount].alpha = 1;
            }
        }

        m_GoalDataIndex = 0;
        m_ItemIDList.Clear();
        m_ItemCoundList.Clear();
        m_GoalData.Clear();

        // Starts the reply chain; the panel stays hidden until the chain ends in ShowResult.
        UpdateLevelData();
    }

    void ShowResult()
    {
        CSMessage.Instance.Hide();
        m_Panel.gameObject.SetActive(true);
        CSCommonFunctionScript.AlphaAndScale(m_Panel, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);
        // The labels first show the tween fields as they stand, zero on first showing, and count
        // up after the one-second delay below.
        m_Score.text = m_TweenScore.ToString();
        m_Kill.text = m_TweenZombieKill.ToString();
        m_HeadKill.text = m_TweenHeadShot.ToString();
        m_HitRate.text = m_TweenAccurcy.ToString("0.0") + "%";
        m_Coin.text = m_TweenCoin.ToString();
        Invoke("NumberAnimation", 1.0f);
    }

    void OnDestroy()
    {
        CSSocketClientManager.Instance.RemoveMessageReceiver(gameObject);
    }

    /// <summary>
    /// Refreshes player data, then tweens the five display fields linearly over one second from
    /// their current values to this round's totals. Accuracy is hits over bullets as a percentage,
    /// or 0 when either count is zero; for example 30 hits from 40 bullets gives 75, shown as
    /// 75.0%.
    /// </summary>
    public void NumberAnimation()
    {
        CSGameManager.Instance.UpdatePlayerData();
        CSGameData tempGameData = CSGameManager.Instance.GetGameData();
        float accuracy;
        if (tempGameData.m_ShootBulletCount == 0 || tempGameData.m_ShootZombieCount == 0)
        {
            accuracy = 0;
        }
        else
        {
            accuracy = (float)(tempGameData.m_ShootZombieCount) / (float)(tempGameData.m_ShootBulletCount) * 100.0f;
        }
        
          
        HOTween.To(this, 1.0f, new TweenParms().Prop("m_TweenScore", tempGameData.m_ScoreValue)
        .Prop("m_TweenZombieKill", tempGameData.m_KillZombieCount)
        .Prop("m_TweenHeadShot", tempGameData.m_ShootHeadCount)
        .Prop("m_TweenAccurcy", accuracy)
        .Prop("m_TweenCoin", m_CoinValue)
        .Ease(EaseType.Linear)        
        .OnUpdate(UpdateNumberLabel)
		.OnComplete(SetNumberTextAfterTween));        
    }
    
    /// <summary>
    /// Called on every tween update; the gameObject check skips the writes once the object is gone.
    /// </summary>
    public void UpdateNumberLabel()
    {
        if(!m_NumberAnimationStop && gameObject != null) 
		{
        	m_Score.text = m_TweenScore.ToString();
        	m_Kill.text = m_TweenZombieKill.ToString();
        	m_HeadKill.text = m_TweenHeadShot.ToString();
        	m_HitRate.text = m_TweenAccurcy.ToString("0.0") + "%";
        	m_Coin.text = m_TweenCoin.ToString();
		}
    }

    /// <summary>
    /// Runs when the tween finishes: it writes the exact totals so the labels end on the true
    /// values, then starts the star animation.
    /// </summary>
    public void SetNumberTextAfterTween()
    {
        CSGameData tempGameData = CSGameManager.Instance.GetGameData();
        m_Score.text = tempGameData.m_ScoreValue.ToString();
        m_Kill.text = tempGameData.m_KillZombieCount.ToString();
        m_HeadKill.text = tempGameData.m_ShootHeadCount.ToString();
        float accuracy = 0.0f;
        if (tempGameData.m_ShootBulletCount == 0 || tempGameData.m_ShootZombieCount == 0)
        {
            accuracy = 0;
        }
        else
        {
            accuracy = (float)(tempGameData.m_ShootZombieCount) / (float)(tempGameData.m_ShootBulletCount) * 100.0f;
        }
        
        m_HitRate.text = accuracy.ToString("0.0") + "%";


        ShowStar();
    }

    /// <summary>
    /// With no new goals it goes straight to ShowStarEnd and shows no item message. Otherwise each
    /// new goal lights the next star after the ones Start lit, and star i gets i seconds as its
    /// last argument, so the end steps are scheduled after Count seconds. Example: with one goal
    /// held before and two new ones, stars 1 and 2 animate and the buttons appear after two
    /// seconds.
    /// </summary>
    void ShowStar()
    {
        if (m_GoalData.Count == 0)
        {
            ShowStarEnd();
            return;
        }

        for (int i = 0; i < m_GoalData.Count; ++i)
        {
            ++m_StarAccCount;
            UISprite tempStar = m_Star[m_StarAccCount];
            CSCommonFunctionScript.AlphaAndScale(tempStar, 0.0f, 10.0f, CSGlobal.FadeTime, EaseType.EaseOutBounce, null, i * 1.0f); 
        }
        
        Invoke("ShowStarEnd", m_GoalData.Count * 1.0f);
        Invoke("ShowItemMessage", m_GoalData.Count * 1.0f);
    }

    void ShowItemMessage()
    {
        CSMessage.Instance.ShowReceiveItemData("Message_MissionFinish", m_ItemIDList, m_ItemCoundList, false);
    }

    void ShowStarEnd()
    {
        m_ReturnTitle_Btn.gameObject.SetActive(true);
        // The share button is offered only to players logged in through Facebook.
        if( CSPlayerData.Instance.GetLoginType() == CSLoginType.Facebook )
        {
            m_Share_Btn.gameObject.SetActive(true);
        } 
        else
        {
            m_Share_Btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Callback for the share post: logs the error if there is one, otherwise the result.
    /// </summary>
    void completionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            Utils.logObject(result);
        }
    }
    
    /// <summary>
    /// Must be called before Start runs, since UpdateLevelData reads IsDie there.
    /// </summary>
    public void SetCloseCallback(System.Action CloseCallback, bool IsDie)    
    {
        m_CloseCallback = CloseCallback;
        m_IsDie = IsDie;
    }

    public void ClickReturnTitle_Btn()
    {
        // The callback runs at most once and is cleared before the object is destroyed.
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
            m_CloseCallback = null;
        }

        Destroy(gameObject);
    }

    public void ClickShare_Btn()
    {
		CSFacebookScript.Instance.PostMessageWithLink( "1234", "1111", "1111", completionHandler);
    }
	
	/// <summary>
	/// Applies the round to the level record, unlocks missions and reports the result. A death in a
	/// Normal level skips both the record update and the goal check, so the score, kills and head
	/// shots sent stay 0 and no new stars follow. Other level types update the record but never
	/// check goals.
	/// </summary>
	void UpdateLevelData()
	{
		// The loading text is hidden again in the reply handlers.
		CSMessage.Instance.ShowLoadingTextKey("Loading", true);

        CSGameData tempGameData = CSGameManager.Instance.GetGameData();
        tempGameData.m_Accuracy = (float)(tempGameData.m_ShootZombieCount) / (float)(tempGameData.m_ShootBulletCount) * 100;

        bool canUpdate = true;

        int levelScore    = 0;
        int zombieDieCount    = 0;
        int shootHeadCount = 0;

        if (m_Level.m_Type == CSLevelPlayType.Normal)
        {
            if (m_IsDie == true)
            {
                canUpdate = false;
            }
            else
            {
                m_GoalData = CSMapInfoDataManager.Instance.CheckAndUnlockStageGoal(int.Parse(m_Level.m_ID));
            }
        }

		if( canUpdate )
        {
        	CSLevel tempLevel = CSLevelManager.Instance.UpdateData(CSGameData.m_GameLevel,             
	                                                                tempGameData.m_ScoreValue,
                                                                    tempGameData.m_ShootHeadCount,
                                                                    tempGameData.m_KillZombieCount);  
                                                                  
			levelScore    = tempLevel.m_Score;                                                   
			shootHeadCount = tempLevel.m_ShootHeadCount;
			zombieDieCount    = tempLevel.m_TotalKillZombieCount; 
		}
                                
        int levelID = int.Parse(CSGameData.m_GameLevel);

        if (m_Level.m_Type == CSLevelPlayType.Normal)
        {
            if (m_IsDie == false)
            {
                CSMissionManager.Instance.UnLockMissionByMissionType(MISSION_TYPE.CLEAR_STAGE, VARIABLE_TYPE.CLEAR_EASY, levelID);
                CSMissionManager.Instance.UnLockMissionByMissionType(MISSION_TYPE.FIRST_TIME, VARIABLE_TYPE.FIRST_PLAYNORMAL, 1);
            }
        }
        else if (m_Level.m_Type == CSLevelPlayType.Live)
        {
            CSMissionManager.Instance.UnLockMissionByMissionType(MISSION_TYPE.FIRST_TIME, VARIABLE_TYPE.FIRST_PLAYDEATH, 1);
        }

        Hashtable tempHashtable = new Hashtable();

        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            tempHashtable.Add("levelid", m_Level.m_ID);
            tempHashtable.Add("timespend", 0);
            tempHashtable.Add("score",     levelScore);
            tempHashtable.Add("zombie_die_count",     zombieDieCount);
            tempHashtable.Add("shoot_head_count", shootHeadCount);
            tempHashtable.Add("now_score",  tempGameData.m_ScoreValue);

            CSSocketClientManager.Instance.SendSocketToServer("updateLevelDataC2S", tempHashtable);
        }
        else
        {
            // Without a server the reply is built here with the keys the handler reads. silver is
            // the new ticket total: a score of 1000 at a ratio of 0.1 earns 100, so with 50
            // tickets held silver is 150, which updateLevelDataS2C turns back into 100 earned.
            int tempGetCoin = 0;

            // Normal levels use the _N ratio; every other type uses _L.
            if (m_Level.m_Type == CSLevelPlayType.Normal)
            {
                tempGetCoin = (int)(tempGameData.m_ScoreValue * CSGameSetting.Instance.m_ScoreToCoinRatio_N);
            }
            else
            {
                tempGetCoin = (int)(tempGameData.m_ScoreValue * CSGameSetting.Instance.m_ScoreToCoinRatio_L);
            }
            
            tempGetCoin += CSPlayerData.Instance.Ticket;
            tempHashtable.Add("result", 0);
            tempHashtable.Add("silver", tempGetCoin);
            CSSocketClientManager.Instance.OnReceive("updateLevelDataS2C",  tempHashtable);  
        }
    }

    /// <summary>
    /// Result 0 stores the coins earned, adds them to the tickets and moves on to the goals. Result
    /// 1 only logs and any other value does nothing; in both cases the panel is never shown.
    /// </summary>
    void updateLevelDataS2C(Hashtable parameter)
    {
        CSMessage.Instance.Hide();  
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("updateLevelDataS2C 成功");
            if (parameter.ContainsKey("silver"))
            {
                m_CoinValue = int.Parse(parameter["silver"].ToString()) - CSPlayerData.Instance.Ticket;
                CSPlayerData.Instance.Ticket += m_CoinValue;
            }
            else
            {
                m_CoinValue = 0;
            }
            CheckAndUnlockStageGoal();
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("updateLevelDataS2C 不在線上");  
        }
    }

    /// <summary>
    /// Handles one goal per call. The index advances before the request goes out, and
    /// updateUserLevelMapS2C calls back here for the next goal until all are done and ShowResult
    /// runs.
    /// </summary>
    void CheckAndUnlockStageGoal()
    {
        if (m_GoalData.Count == 0)
        {
            ShowResult();
            return;
        }

        if(m_GoalDataIndex >= m_GoalData.Count)
        {
            ShowResult();
            return;
        }

        CSStageGoalData tempGoal = m_GoalData[m_GoalDataIndex] as CSStageGoalData;
        ++m_GoalDataIndex;

        Hashtable tempHashtable = new Hashtable();
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            tempHashtable.Add("levelid", m_Level.m_ID);
            tempHashtable.Add("levelflag", tempGoal.m_Num);
            CSSocketClientManager.Instance.SendSocketToServer("updateUserLevelMapC2S",  tempHashtable);
        }
        else
        {
            Hashtable rewardTable = new Hashtable();
            rewardTable.Add("itemid", tempGoal.m_RewardID);
            // The reply carries the new total, as from the server: the reward plus what is held.
            CSItem tempItem = CSItemManager.Instance.GetDataByID(tempGoal.m_RewardID.ToString());
            // SLOT_POINT rewards add to the tickets, COIN rewards to the coins, and any other item
            // to its current held amount.
            rewardTable.Add("itemcount", tempGoal.m_RewardAmount + (tempItem.m_Type == ITEM_TYPE.SLOT_POINT ? CSPlayerData.Instance.Ticket : tempItem.m_Type == ITEM_TYPE.COIN ? CSPlayerData.Instance.Coin : tempItem.m_NowUserAmount));
            tempHashtable.Add("result", 0);
            // The key reword must match the key updateUserLevelMapS2C reads.
            tempHashtable.Add("reword", rewardTable);
            CSSocketClientManager.Instance.OnReceive("updateUserLevelMapS2C", tempHashtable); 
        }                   
    }

    void updateUserLevelMapS2C(Hashtable parameter)
    {
        CSMessage.Instance.Hide();   
        int result = int.Parse(parameter["result"].ToString());
        if (result == 0)
        {
            CSLog.Instance.ShowLog("updateUserLevelMapS2C 成功");
            Hashtable rewardTable = parameter["reword"] as Hashtable;
            string itemID = rewardTable["itemid"].ToString();
			int itemCount = int.Parse(rewardTable["itemcount"].ToString());

            // The value SetItemAmount returns, not the total from the reply, is what the item
            // message later lists.
            int tempAmount = CSItemManager.Instance.SetItemAmount(itemID, itemCount);
            m_ItemIDList.Add(itemID);
            m_ItemCoundList.Add(tempAmount);
            CheckAndUnlockStageGoal();
        }
        else if (result == 1)
        {
            CSLog.Instance.ShowLog("updateUserLevelMapS2C 不在線上");
        }      
    }
}
