using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the pre-battle panel for a chosen level: role picture, a selectable weapon, three stage
/// goals and a horizontal strip of friend ranking items, and starts the battle module on request.
/// ShowLevel fills the panel and asks for rankings. Online it sends "getRankC2S" to the server;
/// offline it builds ten fake entries and pushes them through OnReceive as "getRankS2C", the same
/// name as the reply handler, so the strip is built the same way in both cases. The object
/// registers as a message receiver in Awake and unregisters in OnDestroy. Ranking items live in
/// m_ItemArray, and Clear destroys them before each new request.
/// </summary>
public class CSGoGamePanel : MonoBehaviour
{
	public UIPanel m_Panel;
	public UIPanel m_MapPanel;
	public CSTexture m_RolePic;
	public CSItemPic m_WeaponPic;
	public UISprite[] m_Select;
	public UISprite m_LevelPic;
	public UILabel m_LevelNameLabel;
	public GameObject m_ItemPrefab;
	public UIScrollView m_ItemScrollView;
	public UISprite[] m_GoalStar;
	public UILabel[] m_GoalDescription;
	public GameObject m_InviteButton;


	private CSLevel m_Level;
	/// <summary>
	/// Weapon slot shown by ShowWeaponPic; the left and right buttons cycle it through the enum
	/// values 1 to 4.
	/// </summary>
	private CSEquipmentPart m_EquipmentPart = CSEquipmentPart.Pistol;
	/// <summary>
	/// Ranking item GameObjects made by getRankS2C; their count also sets the x offset of the next
	/// item and of the invite button.
	/// </summary>
	private ArrayList m_ItemArray = new ArrayList();

	private void Awake()
	{
		CSSocketClientManager.Instance.AddMessageReceiver(this.gameObject);
		// The map panel starts visible and the level panel stays hidden until ShowLevel is called.
		m_MapPanel.gameObject.SetActive(true);
		m_Panel.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
        // The store tutorial is offered only once the battle tutorial is finished.
        bool isFinish = CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.Battle);
		if (isFinish == true)
		{
			CSTutorialManager.Instance.ShowTutorial(TutorialType.Store);
		}
	}

	private void OnDestroy()
	{
		CSSocketClientManager.Instance.RemoveMessageReceiver(this.gameObject);
		Clear();
	}

	/// <summary>
	/// Destroys every ranking item and empties the list, so a new ranking reply places its first
	/// item at x = 0.
	/// </summary>
	private void Clear()
	{
		if (m_ItemArray != null)
		{
			foreach(GameObject go in m_ItemArray)
			{
				Destroy(go);
			}
			m_ItemArray.Clear();
		}
	}

	public void ShowLevel(CSLevel Level)
	{
		// Starts the fade and scale-in effect before the contents are filled.
		CSCommonFunctionScript.AlphaAndScale(m_Panel, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);

		m_RolePic.SetTexture(CSPlayerData.Instance.GetRoleData().m_PicName, "Texture");
		ShowWeaponPic();
		m_Panel.gameObject.SetActive(true);
		// m_Level must be set before ShowGoal and ShowFriendPicture, since both read its ID.
		m_Level = Level;
		m_LevelPic.spriteName = m_Level.m_LevelPic;
		m_LevelNameLabel.text = m_Level.m_LevelNumber.ToString();
		ShowGoal();
		ShowFriendPicture();
		CSTutorialManager.Instance.DoTutorial(null);
	}

	void ShowGoal()
	{
		for(int i = 0; i < 3; ++i)
		{
			// Goal IDs are 1-based, so slots 0..2 show goals 1..3 of this level; m_Level.m_ID must
			// parse as an int.
			CSStageGoalData goalData = CSMapInfoDataManager.Instance.GetDataByID(int.Parse(m_Level.m_ID), i + 1);
			if (goalData.m_State == GOAL_STATE.LOCK)
			{
				m_GoalStar[i].gameObject.SetActive(false);			
			}
			else
			{
				m_GoalStar[i].gameObject.SetActive(true);
			}
			
			m_GoalDescription[i].text = goalData.m_Description;
			
			// The target number is appended straight after the description text, and only when it
			// is positive.
			if (goalData.m_GoalTarget > 0)
			{
				m_GoalDescription[i].text += goalData.m_GoalTarget.ToString();
			}
		}
	}

	void ShowFriendPicture()
	{
		// Removes the previous level's items before the new reply arrives; the loading message
		// stays up until getRankS2C hides it.
		Clear();
		CSMessage.Instance.ShowLoadingTextKey("Message_WaitServer", true);
		CSLog.Instance.ShowLog("getRank " + m_Level.m_ID);

		Hashtable ParaTable = new Hashtable();
        
        if(CSCoreObjectScript.Instance.IsConnectToServer == true)
        {
            ParaTable.Add("levelid", m_Level.m_ID);
		    ParaTable.Add("type", 1);
		    CSSocketClientManager.Instance.SendSocketToServer("getRankC2S", ParaTable);
        }
        else
        {
            // Offline ranks 1..10 get random 10-character names, and rank i scores 10000 - 1000*i
            // plus 100..499. For example, rank 1 gets 9100..9499 and rank 10 gets 100..499.
            CSRandomString tmpRSring = new CSRandomString();
            //排行榜假資料
            ArrayList tmpRankList = new ArrayList();
            for(int i=1; i<=10; i++)
            {
                Hashtable rankItem = new Hashtable();
                rankItem.Add("rank", i);
                rankItem.Add("account", "1000000000");
                rankItem.Add("role_name", tmpRSring.GetRandomPassword(10));
                rankItem.Add("score", (10000-1000*i+UnityEngine.Random.Range(100,500)).ToString());
                tmpRankList.Add(rankItem);
            }

            //自己資料
            Hashtable tmpMyRank = new Hashtable();
            tmpMyRank.Add("rank", (22));
            tmpMyRank.Add("account", "1000000000");
            tmpMyRank.Add("role_name", CSPlayerData.Instance.PlayerName);
            tmpMyRank.Add("score", (5000+UnityEngine.Random.Range(100,500)).ToString());
		
            ParaTable.Add("result", 0);
            ParaTable.Add("ranklist", tmpRankList);
            ParaTable.Add("myrank", tmpMyRank);
		
		    // Feeds the fake reply through the socket manager's receive path, so the normal reply
		    // handling runs.
		    CSSocketClientManager.Instance.OnReceive("getRankS2C", ParaTable);
        }

	}

	/// <summary>
	/// Result 0 builds one item per "ranklist" entry; results 1 to 3 are only logged. The invite
	/// button is hidden first and comes back only on success for Facebook logins.
	/// </summary>
	void getRankS2C(Hashtable parameter)
	{
		CSMessage.Instance.Hide();
		m_InviteButton.gameObject.SetActive(false);

		int result = int.Parse(parameter["result"].ToString());
		if (result == 0)
		{
			CSLog.Instance.ShowLog("getRankS2C 成功");

			//取排行列表
			ArrayList rankList = parameter["ranklist"] as ArrayList;
			if (rankList != null)
			{
				int rank;
				string account, roleName;
				foreach(Hashtable item in rankList)
				{
					rank = int.Parse(item["rank"].ToString());
					account = item["account"].ToString();
					roleName = item["role_name"].ToString();	
					
					GameObject go = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;

					go.transform.parent = m_ItemScrollView.transform;
					go.transform.localScale = Vector3.one;
					// Items are spaced 130 units apart along x; for example, the third item (Count
					// 2) sits at x = 260.
					go.transform.localPosition = new Vector3(m_ItemArray.Count * 130, 0.0f, 0.0f);
					go.gameObject.SetActive(true);
					m_ItemArray.Add(go);
					
					CSMapRankItem rankItem = go.gameObject.GetComponentInChildren<CSMapRankItem>();
					rankItem.SetData(account, roleName, rank);
				}
			}
			
			if (CSPlayerData.Instance.GetLoginType() == CSLoginType.Facebook)
			{
				m_InviteButton.gameObject.SetActive(true);
				// Placed 20 units past where the next item would go; with 10 items that is x =
				// 1320.
				m_InviteButton.transform.localPosition = new Vector3(m_ItemArray.Count * 130 + 20, m_InviteButton.transform.localPosition.y, m_InviteButton.transform.localPosition.z);
			}
			// Runs after all items are added, so the scroll view works from the finished strip.
			m_ItemScrollView.ResetPosition();
		}
		else if (result == 1)
		{
			CSLog.Instance.ShowLog("getRankS2C 沒在線上");
		}
		else if (result == 2)
		{
			CSLog.Instance.ShowLog("getRankS2C 此關卡無資料(沒打到此關卡)");
		}
		else if (result == 3)
		{
			CSLog.Instance.ShowLog("getRankS2C 無好友");
		}
	}

	void ShowWeaponPic()
	{
        m_WeaponPic.SetSprite(CSPlayerData.Instance.GetEquipmentWeapon(m_EquipmentPart).m_ImageName);
		foreach(UISprite sprite in m_Select)
		{
			sprite.gameObject.SetActive(false);
		}
		// Equipment part values 1..4 map to m_Select indices 0..3, so only the matching highlight
		// stays on.
		int index = (int) m_EquipmentPart - 1; 
		m_Select[index].gameObject.SetActive(true);
	}

	void ClickWeaponButtonRight()
	{
		int index = (int) m_EquipmentPart + 1;
		// Wraps from 4 back to 1.
		if (index > 4)
		{
			index = 1;
		}
		
		m_EquipmentPart = (CSEquipmentPart) index;
		ShowWeaponPic();
	}

	void ClickWeaponButtonLeft()
	{
		int index = (int) m_EquipmentPart - 1;
		// Wraps from 1 around to 4.
		if (index < 1)
		{ 
			index = 4;
		}
		
		m_EquipmentPart = (CSEquipmentPart) index;
		ShowWeaponPic();
	}

	void ClickBeginBattleButton()
	{
		CSTutorialManager.Instance.Click();

		// The level ID is written to shared game data before the module change.
		CSGameData.m_GameLevel = m_Level.m_ID.ToString();
		CSLoadingPanel.Instance.ShowMissionLoading(m_Level.m_Describe);
		CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.LOADGAME_MODULE);
	}
	
	void ClickInviteButton()
	{
		CSPlayerData.Instance.InviteFriend();
	}

	void Close()
	{
		m_Panel.gameObject.SetActive(false);
	}
}
