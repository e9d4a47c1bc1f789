/*
 * Lets the player spend some of one owned item to raise one stat (STR, HIT, VIT or SPD) of one
 * role. The role is picked from a strip of role portraits. Show loads the role and the item.
 * UpdateValue then turns the owned count, the pending count and the role's current, max and growth
 * values into labels and button states. AddFeedData and SubFeedData move one unit between owned
 * and pending. The done button sends the pending count to the server, or builds the reply itself
 * when offline, and addRoleAbilityS2C applies the returned stats and refreshes the item panel's
 * card.
 */
using UnityEngine;
using System.Collections;

public class CSItemFeedPanel : MonoBehaviour
{
	public CSItemPanelManager m_ItemPanelManager;
	public CSRolePanel m_RolePanel;

	public CSItemPic m_Pic;
	public UILabel m_NumLabel;
	public UILabel m_ValueLabel;
	public UILabel m_AddValueLabel;
	public UILabel m_MaxLabel;
	public CSButton m_Button;
	public UILabel[] m_NameList;

	public CSItemRole[] m_ItemScriptArray;

	/// <summary>
	/// Owned units not yet pending; drops by one each time AddFeedData moves a unit into
	/// m_UseNumber.
	/// </summary>
	private int m_Number;
	/// <summary>
	/// Units pending use; multiplied by the growth value for the "+N" preview and sent as the
	/// count.
	/// </summary>
	private int m_UseNumber;
	private CSItem m_Item;
	public CSRole m_Role;

	private int m_NowValue;
	private int m_MaxValue;
	private int m_GrowValue;
	private Color m_InitColor;
	private Color m_ValueChangeColor = new Color(0,1,0);

	public CSButton m_AddButton;
	public CSButton m_SubButton;

	private ArrayList m_ItemArray;

	void Awake()
	{
		CSSocketClientManager.Instance.AddMessageReceiver(this.gameObject);
		m_InitColor = m_ValueLabel.color;
		m_MaxLabel.gameObject.SetActive(false);
		m_Button.SetIsCanClick(false);

		// Loaded once here; the left and right arrows cycle through this list of ACHIEVEMENT-type
		// items.
		m_ItemArray = CSItemManager.Instance.GetAllDataByType(ITEM_TYPE.ACHIEVEMENT);
	}

	void OnDestroy()
	{
		CSSocketClientManager.Instance.RemoveMessageReceiver(this.gameObject);
	}

	public void Show(CSRole Role, CSItem Item)
	{
		m_Role = Role;
		// A null item keeps the current one, which is how a role portrait switches roles without
		// changing the item.
		if (Item != null)
		{
			m_Item = Item;
		}

		m_Number = m_Item.m_NowUserAmount;
		m_Pic.SetSprite(m_Item.m_PicName);

		foreach (UILabel UI in m_NameList)
		{
			UI.gameObject.SetActive(false);
		}
		// GrowType is used one-based: a GrowType of 1 shows m_NameList[0].
		m_NameList[m_Item.m_GrowType - 1].gameObject.SetActive(true);

		m_Role = Role;
		m_UseNumber = 0;
		UpdateValue();

		/// 設定上方角色列表
		ArrayList RoleArray = CSRoleManager.Instance.GetAllData();
		int i = 0;
		// Needs at least as many portrait slots as roles; the slots are filled in role-list order.
		foreach (CSRole TempData in RoleArray)
		{
			m_ItemScriptArray[i].SetData(this, TempData);
			i++;
		}

		/// 更新上方角色列表
		foreach (CSItemRole tempItemRole in m_ItemScriptArray)
		{
			tempItemRole.UpdateSelect(Role.m_ID);
		}
	}

	/// <summary>
	/// 0, 1, 2, ... n-1
	/// </summary>
	private int GetItemIndex()
	{
		int index = 0;
		foreach(CSItem _Item in m_ItemArray)
		{
			if(_Item.m_ID == m_Item.m_ID)
			{
				///這道具是這類型的第幾個
				return index;
			}
			index++;
		}
		// An item missing from the list counts as index 0, so the arrows then move as if from the
		// first item.
		return 0;
	}

	/// <summary>
	/// index : 0, 1, 2, ... n-1
	/// </summary>
	private CSItem GetItemByIndex(int Index)
	{
		return m_ItemArray[Index] as CSItem;
	}

	private void ClickLeft()
	{
		// Wraps around: with 5 items, left from index 0 goes to index 4, and right from index 4
		// goes back to 0.
		int nextItemIndex = GetItemIndex() - 1;
		if (nextItemIndex < 0)
		{
			nextItemIndex = m_ItemArray.Count - 1;
		}
		Show(m_Role, GetItemByIndex(nextItemIndex));
	}

	private void ClickRight()
	{
		int nextItemIndex = GetItemIndex() + 1;
		if (nextItemIndex >= m_ItemArray.Count)
		{
			nextItemIndex = 0;
		}
		Show(m_Role, GetItemByIndex(nextItemIndex));
	}

	private void UpdateValue()
	{
		// When GrowType matches none of the four stats, the previous current, max and growth
		// values stay in the fields.
		if(m_Item.m_GrowType == (int)CSRoleAbility.STR)
		{
			m_NowValue = m_Role.m_STR;
			m_MaxValue = m_Role.m_STR_Max;
			m_GrowValue = m_Role.m_STR_GrowValue;
		}
		else if(m_Item.m_GrowType == (int)CSRoleAbility.HIT)
		{
			m_NowValue = m_Role.m_HIT;
			m_MaxValue = m_Role.m_HIT_Max;
			m_GrowValue = m_Role.m_HIT_GrowValue;
		}
		else if(m_Item.m_GrowType == (int)CSRoleAbility.VIT)
		{
			m_NowValue = m_Role.m_VIT;
			m_MaxValue = m_Role.m_VIT_Max;
			m_GrowValue = m_Role.m_VIT_GrowValue;
		}
		else if(m_Item.m_GrowType == (int)CSRoleAbility.SPD)
		{
			m_NowValue = m_Role.m_SPEED;
			m_MaxValue = m_Role.m_SPEED_Max;
			m_GrowValue = m_Role.m_SPEED_GrowValue;
		}

		m_ValueLabel.text = m_NowValue.ToString();
		m_NumLabel.text = m_Number.ToString();

		if(m_UseNumber > 0)
		{
			m_AddValueLabel.text = "+" + (m_UseNumber * m_GrowValue).ToString();
			m_Button.SetIsCanClick(true);
			m_SubButton.SetIsCanClick(true);
		}
		else
		{
			m_AddValueLabel.text = string.Empty;
			m_Button.SetIsCanClick(false);
			m_SubButton.SetIsCanClick(false);
		}

		if(m_Number > 0)
		{
			m_AddButton.SetIsCanClick(true);
		}
		else
		{
			m_AddButton.SetIsCanClick(false);
		}

		// These checks come after the count check and can only disable the add button, so they
		// win. Example: current 10, max 15, growth 2. With 2 pending the total is 14, so adding
		// stays on if units remain. With 3 pending it is 16, and adding is off.
		if(m_NowValue + (m_UseNumber * m_GrowValue) >= m_MaxValue)
		{
			m_AddButton.SetIsCanClick(false);
		}

		if(m_UseNumber > 0)
		{
			m_ValueLabel.color = m_ValueChangeColor;
		}
		else
		{
			m_ValueLabel.color = m_InitColor;
		}

		if(m_NowValue >= m_MaxValue)
		{
			m_MaxLabel.gameObject.SetActive(true);
			m_AddButton.SetIsCanClick(false);
		}
		else
		{
			m_MaxLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Neither method checks limits itself; UpdateValue afterwards sets which of the add, sub and
	/// done buttons can be clicked.
	/// </summary>
	public void SubFeedData()
	{
		m_Number++;
		m_UseNumber--;
		UpdateValue();
	}

	public void AddFeedData()
	{
		m_Number--;
		m_UseNumber++;
		UpdateValue();
	}

	private void ClickDoneButton()
	{
		if (m_UseNumber == 0)
		{
			return;
		}

		addRoleAbilityC2S();
	}

	public void DoAddEffect()
	{
		// Keyed to the "+N" preview text, so it must run before UpdateValue clears that text once
		// nothing is pending.
		if (m_AddValueLabel.text == string.Empty)
		{
			return;
		}
		CSCommonFunctionScript.DoAddEffect(m_ValueLabel);
	}

	public void Close()
	{
		if (this.m_ItemPanelManager != null)
		{
			this.m_ItemPanelManager.CloseFeedPanel();
		}

		if (this.m_RolePanel != null)
		{
			this.m_RolePanel.CloseFeedPanel();
		}
	}

	#region Net

	public void addRoleAbilityC2S()
	{
		CSMessage.Instance.ShowLoadingTextKey("Message_WaitServer", true);
		CSLog.Instance.ShowLog("addRoleAbilityC2S");

		Hashtable table = new Hashtable();

		// Offline, the new stats are computed here and the reply is passed to OnReceive under the
		// handler's name with result 0. Example: STR 10, growth 2 and 3 pending give power 16.
		if (CSCoreObjectScript.Instance.IsConnectToServer)
		{
			Hashtable item = new Hashtable();
			item.Add("itemid", m_Item.m_ID);
			item.Add("count", m_UseNumber);

			ArrayList itemArray = new ArrayList();
			itemArray.Add(item);

			table.Add("roleid", m_Role.m_ID);
			table.Add("itemslist", itemArray);

			CSSocketClientManager.Instance.SendSocketToServer("addRoleAbilityC2S", table);
		}
		else
		{
			int hit = m_Role.m_HIT;
			int power = m_Role.m_STR;
			int speed = m_Role.m_SPEED;
			int health = m_Role.m_VIT;

			switch(m_Item.m_GrowType)
			{
				case (int)CSRoleAbility.STR:
				{
					power += m_Role.m_STR_GrowValue * m_UseNumber;
				}
				break;
				case (int)CSRoleAbility.VIT:
				{
					health += m_Role.m_VIT_GrowValue * m_UseNumber;
				}
				break;
				case (int)CSRoleAbility.SPD:
				{
					speed += m_Role.m_SPEED_GrowValue * m_UseNumber;
				}
				break;
				case (int)CSRoleAbility.HIT:
				{
					hit += m_Role.m_HIT_GrowValue * m_UseNumber;
				}
				break;
			}

			//0 = ok
			Hashtable roleData = new Hashtable();
			roleData.Add("role_id", m_Role.m_ID);
			roleData.Add("hit_rate", hit);
			roleData.Add("power", power);
			roleData.Add("speed", speed);
			roleData.Add("health", health);

			table.Add("result", 0);
			table.Add("roledata", roleData);

			CSSocketClientManager.Instance.OnReceive("addRoleAbilityS2C", table);
		}


	}

	public void addRoleAbilityS2C(Hashtable parameter)
	{
		CSMessage.Instance.Hide();

		int result = int.Parse(parameter["result"].ToString());

		if (result == 0)
		{
			Hashtable roleData = parameter["roledata"] as Hashtable;
			string roleID = roleData["role_id"].ToString();
			int hit = int.Parse(roleData["hit_rate"].ToString());
			int str = int.Parse(roleData["power"].ToString());
			int spd = int.Parse(roleData["speed"].ToString());
			int vit = int.Parse(roleData["health"].ToString());

			// SetData takes the stats in str, vit, hit, spd order, not in the order of the reply
			// keys.
			CSRoleManager.Instance.SetData(roleID, str, vit, hit, spd);

			// m_Number was already lowered as units went pending, so only the item's stored amount
			// changes here.
			m_Item.m_NowUserAmount -= m_UseNumber;

			DoAddEffect();

			m_UseNumber = 0;

			UpdateValue();

			if (m_ItemPanelManager != null)
			{
				m_ItemPanelManager.ResetData(m_Item);
			}

			CSLog.Instance.ShowLog("addRoleAbilityS2C 成功");

			CSMissionManager.Instance.UnLockMissionByMissionType(MISSION_TYPE.FIRST_TIME, VARIABLE_TYPE.FIRST_UPGRADEROLE, 1);
		}
		else if (result == 1)
		{
			// Codes 1 to 4 only log; the pending count and the preview are kept as they were.
			CSLog.Instance.ShowLog("addRoleAbilityS2C 不在線上");
		}
		else if (result == 2)
		{
			CSLog.Instance.ShowLog("addRoleAbilityS2C 沒有此角色ID");
		}
		else if (result == 3)
		{
			CSLog.Instance.ShowLog("addRoleAbilityS2C 沒有此道具");
		}
		else if (result == 4)
		{
			CSLog.Instance.ShowLog("addRoleAbilityS2C 道具數量不足");
		}
	}


	#endregion
}
