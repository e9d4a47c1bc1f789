/*
 * One level node on the map. It shows the level number, lit stars for unlocked goals and friend
 * pictures, and decides whether it can be clicked. The map panel calls SetData, which decides open
 * or closed from level ordering. Click forwards to the panel only when the node is open. Level IDs
 * are numeric strings spaced 100 apart, which the code uses to find the previous level.
 */
using UnityEngine;
using System.Collections;

public class CSMapItem : MonoBehaviour
{
    CSMapPanel m_MapPanel;
    public GameObject m_Panel;
    public GameObject m_StartObject;
    public UISprite[] m_StarFrame;
    public UISprite m_StarBackground;
    public CSFacebookPic[] m_FriendObject;
    public UILabel m_LevelLabel;
    public UISprite m_Effect;

    CSLevel m_Level;
    bool m_IsOpen;

    //Setup
    void Awake()
    {      
        // The m_Panel child starts hidden, and nothing here shows it again.
        m_Panel.SetActive(false);
    }

    public void SetData(CSMapPanel MapPanel , CSLevel Level)
    {
        m_MapPanel = MapPanel;
        m_Level = Level;

        m_LevelLabel.text = m_Level.m_LevelNumber.ToString();


		CSStageGoalData data = null;
		int count = 0;
		// Goals are IDs 1 to 3. All three frames are hidden first and then the first count frames
		// are shown, so stars fill from the left whichever goal is unlocked. For example, with
		// only goal 3 unlocked, frame 0 lights.
		for (int i = 0; i < 3; i++) 
		{
			data = CSMapInfoDataManager.Instance.GetDataByID(int.Parse(m_Level.m_ID),i + 1);
			if(data != null &&  data.m_State == GOAL_STATE.UNLOCK)
			{
				count ++;		
			}
			m_StarFrame[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < count; i++)
		{
			m_StarFrame[i].gameObject.SetActive(true);	
		}

        // Ticket levels always start closed and without a number. Their effect turns white when
        // the level 100 below has a score, but they stay unclickable.
        if (m_Level.m_IsTicket)
        {
            SetClose();

            CSLevel _TicketParentLevel = CSLevelManager.Instance.GetDataByID((int.Parse(m_Level.m_ID) - 100).ToString());
            if (_TicketParentLevel.m_Score > 0)
            {
                m_Effect.color = Color.white;
            }

            m_LevelLabel.text = string.Empty;
        }

        else if (m_Level.m_LevelNumber == 1)
        {
            SetOpen();
        }

        else
        {
            int _LastClearID = CSLevelManager.Instance.GetLastFinishLevelID();
            int _BeforeLevelID = 0;

            // When the level 100 below is a ticket, the prerequisite is the level 200 below. For
            // example, ID 500 with ticket 400 needs 300 cleared. GetDataByID must return a level
            // here.
            CSLevel _BreforLevel = CSLevelManager.Instance.GetDataByID((int.Parse(m_Level.m_ID) - 100).ToString());

            if (_BreforLevel.m_IsTicket)
            {
                _BeforeLevelID = int.Parse(m_Level.m_ID) - 200;
            }
            else
            {
                _BeforeLevelID = int.Parse(m_Level.m_ID) - 100;
            }


            // The level opens once the last finished level ID reaches the prerequisite ID.
            if (_LastClearID >= _BeforeLevelID)
            {
                SetOpen();
            }
            else
            {
                SetClose();
            }
        }

        System.Collections.ArrayList _FriendData = CSLevelManager.Instance.GetFriendMapDataByID( m_Level.m_ID);
        if (_FriendData != null)
        {
            // Shows at most three friend pictures (i from 0 to 2), so m_FriendObject needs three
            // entries when a friend list has three or more.
            for (int i = 0; i < _FriendData.Count; i++)
            {
                if (i > 2)
                {
                    break;
                }
                else
                {
                    if (_FriendData.Count > 0)
                    {
                        m_FriendObject[i].SetPicture(_FriendData[i].ToString());
                    }
                }
            }
        }
    }

    void SetOpen()
    {
        m_Effect.color = Color.white;
        m_StarBackground.gameObject.SetActive(true);

        m_IsOpen = true;
    }

    void SetClose()
    {
        m_Effect.color = Color.red;
        m_StarBackground.gameObject.SetActive(false);
        m_IsOpen = false;
    }

    void Click()
    {
        if (!m_IsOpen)
        {
            return;
        }

        CSTutorialManager.Instance.Click();

        m_MapPanel.ClickLevel(m_Level);
    }
}
