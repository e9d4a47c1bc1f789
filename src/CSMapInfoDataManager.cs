/*
 * Loads the MapInfo table of per-stage goals into a dictionary and checks them against the results
 * of the last game. Each row becomes a CSStageGoalData keyed by its stage ID text followed by its
 * goal number text, and every goal starts as LOCK. CheckAndUnlockStageGoal reads CSGameManager's
 * game data and moves goals 1 to 3 of a stage to UNLOCK by their type and way. SetState unlocks
 * the first goals of a stage from a count. No code here sets a goal back to LOCK after loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// The manager looks up m_Num only as 1, 2 or 3 within a stage.
/// </summary>
public class CSStageGoalData
{
    public int m_Num;
    public int m_StageID;
    public ArrayList m_NameData = new ArrayList();
    public ArrayList m_DescriptionData = new ArrayList();
    public GOAL_STATE m_State;
    public GOAL_TYPE m_Type;
    public GOAL_WAY m_Way;
    /// <summary>
    /// Compared with &gt;= for HIGHER goals and with &lt; for LOWER goals; yes/no goals ignore it.
    /// </summary>
    public int m_GoalTarget;
    public int m_RewardID;
    public int m_RewardAmount;

    public String m_Name
    {
        get
        {
            return CSStringTableManagerScript.Instance.GetString(m_NameData);
        }
    }

    public String m_Description
    {
        get
        {
            return CSStringTableManagerScript.Instance.GetString(m_DescriptionData);
        }
    }
}

public class CSMapInfoDataManager : MonoBehaviour
{
    protected static CSMapInfoDataManager s_Instance = null;
    private Dictionary<String, CSStageGoalData> m_StageGoalData = new Dictionary<String, CSStageGoalData>();


    /// <summary>
    /// Logs a message when no instance has run Awake, but still returns null.
    /// </summary>
    public static CSMapInfoDataManager Instance
    {
        get
        {
            if (CSMapInfoDataManager.s_Instance == null)
            {
                Debug.Log("You must add this script to a gameobject!!");
            }

            return CSMapInfoDataManager.s_Instance;
        }
    }

    void Awake()
    {
        s_Instance = this;
    }

    public void Init()
    {
        CSLoadingText.LoadTextFile(
                                    "MapInfo",
                                    "Data",
                                    CSLoadingText.FileSeparateType.TAB,
                                    true,
                                    ParseMapInfoData);
    }

    void ParseMapInfoData(ArrayList Data)
    {
        // Index 0 is skipped, so the first row of the file is never read as a goal.
        for (int i = 1; i < Data.Count; i++)
        {
            String[] Temp = Data[i] as String[];
            CSStageGoalData element = new CSStageGoalData();

            element.m_Num = Temp.GetIntData(7);
            element.m_StageID = Temp.GetIntData(0);
            element.m_State = GOAL_STATE.LOCK;
            element.m_Type = (GOAL_TYPE)Temp.GetIntData(8);
            element.m_Way = (GOAL_WAY)Temp.GetIntData(9);
            element.m_GoalTarget = Temp.GetIntData(10);
            element.m_RewardID = Temp.GetIntData(11);
            element.m_RewardAmount = Temp.GetIntData(12);
            // Name entries are added in the column order 1, 3, 2 and description entries in 4, 6,
            // 5, which is the order the string table receives them.
            element.m_NameData.Add(Temp.GetStringData(1));
            element.m_NameData.Add(Temp.GetStringData(3));
            element.m_NameData.Add(Temp.GetStringData(2));
            element.m_DescriptionData.Add(Temp.GetStringData(4));
            element.m_DescriptionData.Add(Temp.GetStringData(6));
            element.m_DescriptionData.Add(Temp.GetStringData(5));


            // Stage 101 with goal 2 gives the key "1012"; GetDataByID builds the same string, so
            // both must stay in step. Add throws when two rows produce the same key.
            String ID = element.m_StageID.ToString() + element.m_Num.ToString();

            m_StageGoalData.Add(ID, element);
        }
    }

    /// <summary>
    /// Logs one line per goal with stage, goal number, resolved name and state.
    /// </summary>
    void TestPrint()
    {
        foreach (KeyValuePair<String, CSStageGoalData> pair in m_StageGoalData)
        {
            const String Separate = " : ";
            Debug.Log(
                            (pair.Value.m_StageID) + Separate +
                            (pair.Value.m_Num) + Separate +
                            (pair.Value.m_Name) + Separate +
                            (pair.Value.m_State) + "\n"
                            );
        }
    }

    /// <summary>
    /// Returns the first of goals 1 to 3 that is still LOCK, or null when all three are UNLOCK.
    /// </summary>
    CSStageGoalData GetUnLockData(int StageID)
    {
        for (int i = 1; i <= 3; i++)
        {
            CSStageGoalData Data = GetDataByID(StageID, i);
            if (Data.m_State == GOAL_STATE.LOCK)
                return Data;
        }

        return null;
    }

    //=== Check the stage is complete or not.
    public ArrayList CheckAndUnlockStageGoal(int StageID)
    {
        ArrayList UnlockGoalList = new ArrayList();

        CSGameData GameData = CSGameManager.Instance.GetGameData();

        for(int i = 1; i <= 3; i++)
        {
            CSStageGoalData StageGoal = GetDataByID(StageID, i);
            if(StageGoal != null)
            {
                // Goals that are already unlocked skip evaluation but still reach the check below.
                // The returned list therefore holds every unlocked goal of the stage, not only the
                // ones unlocked by this call.
                if (StageGoal.m_State == GOAL_STATE.UNLOCK)
                    continue;

                // Only the HIGHER types listed here can unlock on this path; each needs its game
                // counter to be at least the target.
                if(StageGoal.m_Way == GOAL_WAY.HIGHER)
                {
                    if(StageGoal.m_Type == GOAL_TYPE.HEADSHOT)
                    {
                        if(GameData.m_ShootHeadCount >= StageGoal.m_GoalTarget)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }
                    else if(StageGoal.m_Type == GOAL_TYPE.ACCURACY)
                    {
                        if(GameData.m_Accuracy >= StageGoal.m_GoalTarget)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }
                    else if(StageGoal.m_Type == GOAL_TYPE.HEALTH_REMAIN)
                    {
                        if(GameData.m_EndHealth >= StageGoal.m_GoalTarget)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }
                    else if(StageGoal.m_Type == GOAL_TYPE.BOOMZOMBIE)
                    {
                        if(GameData.m_BoomZombieCount >= StageGoal.m_GoalTarget)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }
                    else if(StageGoal.m_Type == GOAL_TYPE.KILL_BAIT_ZOMBIE)
                    {
                        if(GameData.m_KillEatingBaitZombieCount >= StageGoal.m_GoalTarget)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }
                    else if(StageGoal.m_Type == GOAL_TYPE.CHAINSAW_ZOMBIE)
                    {
                        if(GameData.m_ChainsawZombieCount >= StageGoal.m_GoalTarget)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }

                }
                else if(StageGoal.m_Way == GOAL_WAY.LOWER)
                {
                    // Strictly lower: with target 30, a game with 29 shots unlocks the goal and
                    // one with 30 does not.
                    if (StageGoal.m_Type == GOAL_TYPE.SHOOT_COUNT)
                    {
                        if (GameData.m_ShootBulletCount < StageGoal.m_GoalTarget)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }
                }
                else
                {
                    // Any way value other than HIGHER or LOWER lands here as a yes/no check.
                    // UNDERATTACK and USETOOLS unlock when their flag is false, and USEBAIT
                    // unlocks when its flag is true. A type paired with a way whose branch does
                    // not list it never unlocks.
                    if(StageGoal.m_Type == GOAL_TYPE.UNDERATTACK)
                    {
                        if(!GameData.m_HaveUnderAttack)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }
                    else if(StageGoal.m_Type == GOAL_TYPE.USETOOLS)
                    {
                        if(!GameData.m_HaveUseTools)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }
                    else if(StageGoal.m_Type == GOAL_TYPE.USEBAIT)
                    {
                        if(GameData.m_HaveUseBait)
                        {
                            StageGoal.m_State = GOAL_STATE.UNLOCK;
                        }
                    }
                }
            }

            if (StageGoal != null && StageGoal.m_State == GOAL_STATE.UNLOCK)
            {
                UnlockGoalList.Add(StageGoal);
            }
        }

        return UnlockGoalList;
    }

    //=== Method
    //-----------------------------
    //=== 放入StageID(CSLevel.ID), Goal的Num，進來就會自動抓出StageName等等變數.
    public CSStageGoalData GetDataByID(int StageID, int GoalNum)
    {
        // Uses the same stage-then-number string key as ParseMapInfoData, and returns null for a
        // pair that was not loaded.
        String ID = StageID.ToString() + GoalNum.ToString();
        if (!m_StageGoalData.ContainsKey(ID))
        {
            return null;
        }

        return m_StageGoalData[ID];
    }

    /// <summary>
    /// With Flag 2, goals 1 and 2 become UNLOCK and goal 3 keeps its state. A Flag of 0 or less
    /// unlocks nothing, and goal numbers with no row are skipped.
    /// </summary>
    public void SetState(int StageID, int Flag)
    {
        for (int i = 1; i <= Flag; i++)
        {
            CSStageGoalData Data = GetDataByID(StageID, i);
            if (Data != null)
            {
                Data.m_State = GOAL_STATE.UNLOCK;
            }
        }
    }
}

public enum GOAL_STATE
{
	LOCK,
	UNLOCK,
}

/// <summary>
/// MapInfo table column 8.
/// </summary>
public enum GOAL_TYPE
{
	HEADSHOT = 1,
	ACCURACY = 2,
	HEALTH_REMAIN = 3,
	BOOMZOMBIE = 4,
	KILL_BAIT_ZOMBIE = 5,
	CHAINSAW_ZOMBIE = 6,
	SHOOT_COUNT = 7,
	UNDERATTACK = 8,
	USETOOLS = 9,
	USEBAIT = 10,
}

/// <summary>
/// MapInfo table column 9; any other value is a yes/no goal.
/// </summary>
public enum GOAL_WAY
{
	HIGHER = 1,
	LOWER = 2,
}
