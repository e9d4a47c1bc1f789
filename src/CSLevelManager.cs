/*
 * Holds level rows in CSLevel objects, which also carry the player's results, and CSLevelManager
 * loads the Level_Normal table and then the Level_Live table into one dictionary keyed by level
 * ID. Both tables go through the same ParseData. It also picks out rows whose ID ends in 01 as
 * base levels, stores them in a second dictionary and numbers them in load order. Progress queries
 * search those base levels, while SetData and UpdateData write results into the shared CSLevel
 * objects. A separate map lists the friend IDs attached to each level ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// Fields are filled once by CSLevelManager.ParseData; the three result fields start at zero and
/// change only through SetData and UpdateData.
/// </summary>
public class CSLevel
{
    public String m_ID;
    public ArrayList m_NameData = new ArrayList();
    public ArrayList m_DescribeData = new ArrayList();
    public String m_SceneName;
    public ArrayList m_PathList = new ArrayList();
    public String m_LevelPic;

    public CSLevelPlayType m_Type;

    //=== 章節對應的slot id 
    public String m_SlotID;

    //=== 額外的怪物屬性
    public float m_Addition_HP;
    public float m_Addition_ATK;
    public float m_Addition_DEF;
    public float m_Addition_Move;
    public float m_Addition_Speed;

    public int m_Zombie_InitCount;
    public int m_Zombie_ProduceCount;
    public float m_Zombie_ProduceInterval;
    public int m_Zombie_MaxCount;
    public ArrayList m_ZombieID = new ArrayList();
    public String m_BossID;

    public String m_CatchBossID;
    public ArrayList m_CatchZombieID = new ArrayList();
    public ArrayList m_CatchZombieP = new ArrayList();
    public int m_Score;
    public int m_ShootHeadCount;
    public int m_TotalKillZombieCount;
    public String m_Name
    {
        get
        {
            return CSStringTableManagerScript.Instance.GetString(m_NameData);
        }
    }
    public String m_Describe
    {
        get
        {
            return CSStringTableManagerScript.Instance.GetString(m_DescribeData);
        }

    }

    public String m_UnitySceneName;

    /// <summary>
    /// Set to 1 and up for base levels with a scene and -1 for base levels with an empty scene.
    /// Every non-base level keeps the default 0.
    /// </summary>
    public int m_LevelNumber;

    public bool m_IsTicket;
}

public class CSLevelManager : MonoBehaviour
{
    private static CSLevelManager s_Instance = null;

    /// <summary>
    /// Shared by both table loads, so Live base levels keep counting after the last Normal one
    /// instead of restarting at 1.
    /// </summary>
    private int m_AccLevel = 0;
    private Dictionary<String, CSLevel> m_AllData = new Dictionary<String, CSLevel>();
    private Dictionary<String, CSLevel> m_AllBaseData = new Dictionary<String, CSLevel>();
    //=== <levelID, ArrayList-FriendID>
    private Dictionary<String, ArrayList> m_FreindMapData = new Dictionary<string,ArrayList>();

    public static CSLevelManager Instance
    {
        get
        {
            return CSLevelManager.s_Instance;
        }
    }

    void Awake()
    {
        s_Instance = this;
    }

    public void Init()
    {
        CSLoadingText.LoadTextFile(
                                   "Level_Normal",
                                   "Data",
                                   CSLoadingText.FileSeparateType.TAB,
                                   true,
                                    LoadNoramlDataOK);
    }

    /// <summary>
    /// The Live table is requested only after the Normal table is parsed, which fixes the order in
    /// which the counter hands out numbers.
    /// </summary>
    void LoadNoramlDataOK(ArrayList textData)
    {
        ParseData(textData);

        CSLoadingText.LoadTextFile(
                                    "Level_Live",
                                    "Data",
                                    CSLoadingText.FileSeparateType.TAB,
                                    true,
                                     LoadLiveDataOK);
    }

    void LoadLiveDataOK(ArrayList textData)
    {
        ParseData(textData);
    }

    void ParseData(ArrayList TextData)
    {
        for (int i = 1; i < TextData.Count; i++)
        {
            String[] Data = TextData[i] as String[];
            CSLevel element = new CSLevel();

            // The ID must be an integer string, because int.Parse below throws FormatException
            // otherwise.
            element.m_ID = Data.GetStringData(0);

            element.m_SceneName = Data.GetStringData(2);

            element.m_PathList.Add(Data.GetStringData(3));
            element.m_PathList.Add(Data.GetStringData(4));
            element.m_PathList.Add(Data.GetStringData(5));
            element.m_PathList.Add(Data.GetStringData(6));
            element.m_PathList.Add(Data.GetStringData(7));
            element.m_LevelPic = Data.GetStringData(8);
            element.m_Type = (CSLevelPlayType)Data.GetIntData(10);
            element.m_SlotID = Data.GetStringData(11);

            element.m_Addition_HP = Data.GetFloatData(12);
            element.m_Addition_ATK = Data.GetFloatData(13);
            element.m_Addition_DEF = Data.GetFloatData(14);
            element.m_Addition_Move = Data.GetFloatData(15);
            element.m_Addition_Speed = Data.GetFloatData(16);

            element.m_Zombie_InitCount = Data.GetIntData(17);
            element.m_Zombie_ProduceCount = Data.GetIntData(18);
            element.m_Zombie_ProduceInterval = Data.GetFloatData(19);
            element.m_Zombie_MaxCount = Data.GetIntData(20);
            element.m_ZombieID.Add(Data.GetStringData(21));
            element.m_ZombieID.Add(Data.GetStringData(22));
            element.m_ZombieID.Add(Data.GetStringData(23));
            element.m_BossID = Data.GetStringData(24);
            
            // Name entries are added in the column order 1, 26, 25 and description entries in 27,
            // 29, 28. m_Name and m_Describe pass these lists to the string table in that order.
            element.m_NameData.Add(Data.GetStringData(1));
            element.m_NameData.Add(Data.GetStringData(26));
            element.m_NameData.Add(Data.GetStringData(25));

            element.m_DescribeData.Add(Data.GetStringData(27));
            element.m_DescribeData.Add(Data.GetStringData(29));
            element.m_DescribeData.Add(Data.GetStringData(28));

            element.m_UnitySceneName = Data.GetStringData(30);

            // Each catch ID column is followed by its value column: 31/32, 33/34 and 35/36.
            element.m_CatchZombieID.Add(Data.GetStringData(31));
            element.m_CatchZombieID.Add(Data.GetStringData(33));
            element.m_CatchZombieID.Add(Data.GetStringData(35));

            element.m_CatchZombieP.Add(Data.GetStringData(32));
            element.m_CatchZombieP.Add(Data.GetStringData(34));
            element.m_CatchZombieP.Add(Data.GetStringData(36));

            //=== 判斷是否為主關卡 
            if (int.Parse(element.m_ID) % 100 == 1)
            {
                // ID 101 gives 101 % 100 == 1, so it is a base level; ID 102 gives 2 and goes only
                // into m_AllData. A base level with an empty scene name becomes a Normal ticket
                // level numbered -1. Any other base level takes the next counter value, so the
                // first one gets 1.
                if (element.m_SceneName == string.Empty)
                {
                    element.m_Type = CSLevelPlayType.Normal;
                    element.m_IsTicket = true;
                    element.m_LevelNumber = -1;
                }
                else
                {
                    m_AccLevel++;
                    element.m_LevelNumber = m_AccLevel;
                }

                m_AllBaseData.Add(element.m_ID, element);
            }

            // Every row is added here, base or not; an ID repeated within or across the two tables
            // makes Add throw.
            m_AllData.Add(element.m_ID, element);
        }
    }

    public Dictionary<String, CSLevel> GetAllData()
    {
        return m_AllData;
    }

    public CSLevel GetDataByID(String ID)
    {
        if (!m_AllData.ContainsKey(ID))
            return null;

        return m_AllData[ID];
    }

    //=== 用關卡數字是ID 來獲得所對應的關卡資料
    public CSLevel GetDataByNumber(int Number)
    {
        // Searches only base levels and returns the first match in enumeration order, so -1 can
        // match a ticket level.
        foreach (KeyValuePair<string,CSLevel> pair in m_AllBaseData)
        {
            if (pair.Value.m_LevelNumber == Number)
                return pair.Value;
        }

        return null;
    }

    /// <summary>
    /// Only the Normal type is resolved; every other type returns int.MaxValue, meaning no cap. For
    /// Normal, it is -1 if no level is finished yet, as in GetLastFinishLevelID.
    /// </summary>
    public int GetLastFinishLevel(CSLevelPlayType LevelPlayType)
    {
        int LastLevel = int.MaxValue;

        if (LevelPlayType == CSLevelPlayType.Normal)
        {
            CSLevel Level = CSLevelManager.Instance.GetLastFinishLevel();
            // Yields the level's ID as a number, such as 301, not its m_LevelNumber.
            LastLevel = Level != null ? int.Parse(Level.m_ID) : -1;
        }

        return LastLevel;
    }

    /// <summary>
    /// Keeps base levels of the given Type whose numeric ID is at most LastLevelID. Base IDs are
    /// always positive, because C# % keeps the sign of the dividend. So -1 returns an empty list,
    /// and int.MaxValue returns every base level of that type.
    /// </summary>
    public ArrayList GetBaseDataByPlayType(CSLevelPlayType Type, int LastLevelID)
    {
        ArrayList BaseDataList = new ArrayList();
        foreach(KeyValuePair<string, CSLevel> pair in m_AllBaseData)
        {
            int Level = int.Parse(pair.Value.m_ID);
            if (Level > LastLevelID)
                continue;

            if(pair.Value.m_Type == Type)
            {
                BaseDataList.Add(pair.Value);
            }
        }

        return BaseDataList;
    }

    //=== Level result    
    public void SetData(String LevelID, int Score, int ShootHeadCount, int ZombieDieCount)
    {
        // Overwrites all three results, even with a lower score; an unknown ID does nothing.
        CSLevel Data = GetDataByID(LevelID);

        if (Data != null)
        {
            Data.m_Score = Score;
            Data.m_ShootHeadCount = ShootHeadCount;
            Data.m_TotalKillZombieCount = ZombieDieCount;
        }
    }

    /// <summary>
    /// Keeps the best score and adds up the counts. A stored 800 with 5 headshots, updated with
    /// Score 650 and 3 headshots, gives 800 and 8. LevelID must name a loaded level.
    /// </summary>
    public CSLevel UpdateData(String LevelID, int Score, int ShootHeadCount, int KillZombieCount)
    {
        CSLevel Data = GetDataByID(LevelID);

        if (Score > Data.m_Score)
            Data.m_Score = Score;

        Data.m_ShootHeadCount += ShootHeadCount;
        Data.m_TotalKillZombieCount += KillZombieCount;

        return Data;
    }

    public int GetLastFinishLevelID()
    {
        CSLevel level = GetLastFinishLevel();
        if (level == null)
        {
            return -1;
        }

        return int.Parse(level.m_ID);
    }

    /// <summary>
    /// Walks Normal base levels in enumeration order and skips ticket levels. It stops at the first
    /// level with score 0 and returns the level before it. Scores 1200, 900, 0, 500 return the 900
    /// level, and a first score of 0 returns null.
    /// </summary>
    public CSLevel GetLastFinishLevel()
    {
        ArrayList CheckPointData = GetBaseDataByPlayType(CSLevelPlayType.Normal, int.MaxValue);

        CSLevel LastLevel = null;
        foreach(CSLevel data in CheckPointData)
        {
            if (data.m_IsTicket)
                continue;

            if (data.m_Score == 0)
            {
                return LastLevel;
            }

            LastLevel = data;
        }

        return LastLevel;
    }

    /// <summary>
    /// Creates the list on first use; adding the same friend twice stores it twice.
    /// </summary>
    public void AddFriendMapData(String FriendID, String LevelID)
    {
        if(!m_FreindMapData.ContainsKey(LevelID))
        {
            m_FreindMapData.Add(LevelID, new ArrayList());
        }

        m_FreindMapData[LevelID].Add(FriendID);
    }

    /// <summary>
    /// Returns null, not an empty list, when no friend was added for the level.
    /// </summary>
    public ArrayList GetFriendMapDataByID(String LevelID)
    {
        if (!m_FreindMapData.ContainsKey(LevelID))
            return null;

        return m_FreindMapData[LevelID];
    }
}

/// <summary>
/// Level table column 10.
/// </summary>
public enum CSLevelPlayType
{
	Normal = 1,
	Live = 2,
	PvP = 3,
}
