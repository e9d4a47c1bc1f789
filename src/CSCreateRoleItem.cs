/*
 * Shows one role tile. SetData binds a role and resets the tile to unselected. A click forwards
 * the role to CSCreateScript, which calls SetClick on every tile so that only the tile with the
 * matching role is highlighted.
 */
using UnityEngine;

public class CSCreateRoleItem : MonoBehaviour 
{
	public CSCreateScript m_CreateScript;
	public  UITexture		m_SelectRole;
	public  UITexture		m_NotSelectRole;
	public  UISprite		m_Background;
	public  CSRole			m_Role;

	public void SetData(CSRole Role)
	{
		m_Role = Role;

		SetClick(false);
	}
	public void SetClick( bool IsClick)
	{
		if (IsClick)
		{
			m_SelectRole.gameObject.SetActive(true);
			m_NotSelectRole.gameObject.SetActive(false);

			m_Background.color = m_Role.m_Color;
		}
		else
		{
			m_SelectRole.gameObject.SetActive(false);
			m_NotSelectRole.gameObject.SetActive(true);

			m_Background.color = CSGlobal.ButtonColor_None;
		}
	}
	
	
	
	
	
	
	
	private void OnClick()
	{
		m_CreateScript.ClickRole(m_Role);
	}
}
