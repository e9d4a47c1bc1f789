/*
 * Runs a two-step character creation screen. Awake shows the name step with the login name filled
 * in, ClickNameButton saves the name and fills the role tiles, and ClickRole records a pick,
 * highlights it and shows its introduction. ClickRoleButton then passes the pick to CSLogin. The
 * confirm button is disabled until a role is picked, so m_SelectRole is already set when it is
 * sent.
 */
using UnityEngine;

public class CSCreateScript : MonoBehaviour 
{
	public 	CSLogin  m_LoginScript;
	public GameObject m_NameeObject;
	public GameObject m_RoleObject;

	public UILabel m_NameLabel;

	public CSCreateRoleItem[] m_CreateRoleItem;
	public UILabel m_ClickLabel;



	public GameObject m_TextObject;
	public UILabel	 m_TextNameLabel;
	public UILabel	 m_TextLabel;
	public UISprite  m_TextBG_L;
	public UISprite  m_TextBG_R;
	
	public CSButton m_RoleButton;//左下角动画
	private CSRole m_SelectRole;
	// Use this for initialization
	void Awake () 
	{
		m_NameeObject.SetActive(true);
		m_RoleObject.SetActive(false);

		m_NameLabel.text = CSPlayerData.Instance.GetLoginName();
	}

	void ClickNameButton()
	{
		//名称
		CSPlayerData.Instance.ChangeName(m_NameLabel.text);

		m_NameeObject.SetActive(false);
		m_RoleObject.SetActive(true);

		// Role indices start at 1: the first tile gets role 1, the second gets role 2, and so on.
		int Index = 1;
		
		//角色
		foreach(CSCreateRoleItem Item in m_CreateRoleItem)
		{
			CSRole Role = CSRoleManager.Instance.GetDataByIndex(Index);
			Item.SetData(Role);

			Index ++;
		}
		
		m_RoleButton.SetIsCanClick(false);
		m_TextObject.SetActive(false);
	}

	void ClickRoleButton()
	{
		m_LoginScript.SelectRole(m_SelectRole);
	}

	public void ClickRole(CSRole Role)
	{
		m_SelectRole = Role; 


		// Tiles are matched by m_ID, not by tile instance.
		foreach(CSCreateRoleItem Item in m_CreateRoleItem)
		{
			if (m_SelectRole.m_ID == Item.m_Role.m_ID)
			{
				Item.SetClick(true);
			}
			else
			{
				Item.SetClick(false);
			}
		}
		
		m_RoleButton.SetIsCanClick(true);
		m_ClickLabel.gameObject.SetActive(false);
		
		m_TextObject.SetActive(true);
		m_TextNameLabel.text = m_SelectRole.m_Name + ":";
		m_TextLabel.text = m_SelectRole.m_Introduction;
		
		m_TextNameLabel.color = m_SelectRole.m_Color;
		m_TextBG_L.color = m_SelectRole.m_Color;
		m_TextBG_R.color = m_SelectRole.m_Color;

	}
	
	
}
