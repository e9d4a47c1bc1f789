/*
 * One role portrait in the feed panel's strip. Its sprite is the role's picture name plus "_1",
 * tinted white when selected and black otherwise. A click reopens the panel for this role with the
 * current item.
 */
using UnityEngine;

public class CSItemRole : MonoBehaviour
{
	public UISprite m_Pic;

	private CSItemFeedPanel m_ItemFeedPanel;

	private CSRole m_Role;

	public void SetData(CSItemFeedPanel ItemFeedPanel, CSRole Role)
	{
		m_ItemFeedPanel = ItemFeedPanel;
		m_Role = Role;

		m_Pic.spriteName = m_Role.m_PicName + "_1";
	}

	public void UpdateSelect(string SelectID)
	{
		if(SelectID == m_Role.m_ID)
		{
			m_Pic.color = new Color(1f, 1f, 1f);
		}
		else
		{
			m_Pic.color = new Color(0f, 0f, 0f);
		}
	}

	private void Click()
	{
		if(m_ItemFeedPanel.m_Role == m_Role)
		{
			return;
		}

		m_ItemFeedPanel.Show(m_Role, null);
	}
}
